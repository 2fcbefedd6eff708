/*
 * Asks the store server whether a user owns a product and keeps the answer in the product array.
 * GetPurchaseInfo encrypts a PRODINFO command with storeCode and posts it; OnReturn decrypts the
 * reply, updates the matching product and tells the static StoreListener when one is set.
 */
using UnityEngine;
using FENSANOR.Lib;
using FENSANOR.Net;

public class StoreManager : MonoBehaviour, Listener
{
	public static StoreManager instance;

	string storeCode = "STORE_CODE_PLACEHOLDER";

  [Header("Store Settings")]
  public string url;

  [Header("Product IDs")]
  public ProductInfo[] product;

	static StoreListener listener;

	void Awake() { instance = this; }

	void Start()
	{
	}

	void Update()
	{
	}

  public static void SetListener(StoreListener l) { listener = l; }

  public void GetPurchaseInfo(string user, string productID)
  {
		StringStack stack = new StringStack("PRODINFO", user, productID);
    string cmd = stack.GetStack();
    cmd = AES256.Encrypt(cmd, instance.storeCode);
    cmd = URLEncoder.Encode(cmd);

    StartCoroutine(Http.Post(url, "c="+cmd, this));
  }

	/// <summary>
	/// Changes only the first product with a matching ID; a status of 1 marks it purchased, any
	/// other value clears the flag, and an unknown ID changes nothing.
	/// </summary>
	void SetPurchased(string prodID, int status)
	{
		for(int i=0; i<instance.product.Length; ++i)
		{
			if(instance.product[i].productID.Equals(prodID))
			{
				instance.product[i].purchased = status==1;
				return;
			}
		}
	}



	public void OnReturn(string value)
	{
		if(value==null) 
    { 
			Debug.Log("NULL");
			return; 
		}

		string r = value;
		if(r==null || r.Length==0)
		{
			Debug.Log("r empty");
			return;
		}

		StringStack stack = new StringStack(AES256.Decrypt(r, storeCode));

		string cmd = stack.NextString();
		// An INVALID reply is only logged and the listener is not told.
		if(cmd.Equals("INVALID"))
		{
			Debug.Log("Invalid");
			return;
		}

		if(cmd.Equals("PRODINFO"))
		{
			string prodID = stack.NextString();
			int status = stack.NextInt();
			Debug.Log("PRODINFO : "+prodID+" : "+status);
			SetPurchased(prodID, status);
			if(listener!=null) { listener.OnProductInfo(prodID, status); }
		}
		else
		{
			Debug.Log("other command");
			string msg = stack.NextString();
			if(listener!=null) { listener.OnProductError(msg); }
		}
	}
}
