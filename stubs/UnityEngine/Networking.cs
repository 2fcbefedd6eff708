// Stand-in for the Unity engine (not Unity): UnityEngine.Networking (a real HTTP POST through HttpClient) and WWWForm.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

        // application/x-www-form-urlencoded body, key and value escaped with Uri.EscapeDataString.
        internal string Encode()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in fields)
            {
                if (b.Length > 0) b.Append('&');
                b.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value ?? ""));
            }
            return b.ToString();
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone { get { return webRequest.isDone; } }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        readonly string url;
        readonly string body;
        UnityWebRequestAsyncOperation operation;
        volatile bool done;
        internal static int pending;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone { get { return done; } }
        public bool isNetworkError { get; private set; }
        public string error { get; private set; }

        UnityWebRequest(string url, string body) { this.url = url; this.body = body; }

        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest(uri, formData.Encode()); }

        // Starts the request once; the operation is done when the response (or a failure) has arrived.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call returns the same operation in this stub, unlike Unity, which throws
            // when a request is sent again.
            if (operation != null) return operation;
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            System.Threading.Interlocked.Increment(ref pending);
            Task.Run(async () =>
            {
                try
                {
                    StringContent content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded");
                    using (HttpResponseMessage r = await client.PostAsync(url, content))
                    {
                        downloadHandler.text = await r.Content.ReadAsStringAsync();
                        if (!r.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.Message;
                }
                done = true;
                System.Threading.Interlocked.Decrement(ref pending);
            });
            return operation;
        }

        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }

        /// <summary>
        /// Dispose does nothing in this stub; in Unity it frees the resources the request holds.
        /// </summary>
        public void Dispose() { }
    }
}
