/*
 * Callbacks for a product ID with an int purchase value, and error text.
 */
using UnityEngine;

public interface StoreListener {
	void OnProductInfo(string productID, int purchased);
	void OnProductError(string error);
}
