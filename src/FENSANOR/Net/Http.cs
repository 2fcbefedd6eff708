/*
 * Sends HTTP requests four ways: a blocking GET that returns the body, a GET on a new thread that
 * reports through the static ready and response fields, UnityWebRequest coroutines that post one
 * form field, and a blocking raw form post. The post methods hand their result to a Listener's
 * OnReturn. Callers of GetAsync poll ready, read response, then call Reset before the next
 * request.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Threading;
using System.Net;

using UnityEngine;
using UnityEngine.Networking;

using FENSANOR.Lib;

namespace FENSANOR.Net
{
	public class Http : MonoBehaviour
	{
		public static Http instance;

		public static bool ready;
		public static string response;

		void Awake() { instance = this; }

		/// <summary>
		/// Blocks the calling thread until the whole body is read; errors thrown by GetResponse
		/// reach the caller.
		/// </summary>
		public static string Get(string url, string value)
		{
			WebRequest request = WebRequest.Create(url);
			request.Method = "GET";

			using WebResponse response = request.GetResponse();
			Stream stream = response.GetResponseStream();
			using StreamReader reader = new StreamReader(stream);
			return reader.ReadToEnd();
		}


		public static void GetAsync(string url, string value)
		{
			ready = false;
			// A poller should read response only after ready turns true.
			new Thread(() =>
			{
				Http.response = Get(url, value);
				ready = true;
			}).Start();
		}

		/// <summary>
		/// Run with StartCoroutine; value is one name=value pair split on '=' into a form field,
		/// and a null value posts an empty form.
		/// </summary>
		public static IEnumerator Post(string url, string value, Listener l)
  	{
			WWWForm form = new WWWForm();
  
      if(value!=null)
      {
        string[] kv = StringFn.Split(value, '=', true);
        form.AddField(kv[0], kv[1]);
      }
  
      using(var request = UnityWebRequest.Post(url, form))
      {
        yield return request.SendWebRequest();
  
        while(!request.isDone)
        {
          yield return null;
        }
  
        // Only a network error reports null; a reply with an HTTP error status still passes its
        // body text.
        if(request.isNetworkError)
        {
          Debug.Log("Network Error");
          l.OnReturn(null);
        }
        else
        {
          l.OnReturn(request.downloadHandler.text);
        }
      }
  
		}

    /// <summary>
    /// Runs synchronously and calls the listener on the calling thread; value is sent as the raw
    /// UTF-8 body, so it must already be form-encoded and not null.
    /// </summary>
    public static void Post_Win(string url, string value, Listener l)
    {
			WebRequest request = WebRequest.Create(url);
			request.Method = "POST";
			request.Headers.Add("Access-Control-Allow-Origin", "*");

			byte[] byteData = Encoding.UTF8.GetBytes(value);
			request.ContentType = "application/x-www-form-urlencoded";
			request.ContentLength = byteData.Length;

			Stream postStream = request.GetRequestStream();
			postStream.Write(byteData, 0, byteData.Length);
			postStream.Close();

			using WebResponse response = request.GetResponse();
			Stream stream = response.GetResponseStream();
			using StreamReader reader = new StreamReader(stream);
			l.OnReturn(reader.ReadToEnd());
    }
    
		/// <summary>
		/// Splits value with no null check, so value must be given.
		/// </summary>
		public static IEnumerator Post_WebGL(string url, string value, Listener l)
  	{
			string[] kv = StringFn.Split(value, '=', true);
			WWWForm form = new WWWForm();
			form.AddField(kv[0], kv[1]);

    	using(var www = UnityWebRequest.Post(url, form))
    	{
				yield return www.Send();
				if(www.isNetworkError)
				{
					l.OnReturn(null);
				}
				else
				{
					l.OnReturn(www.downloadHandler.text);
				}
			}
		}

		public static void Reset() { ready = false; response=null; }
	}
}
