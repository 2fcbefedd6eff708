/*
 * Record of one store product: its ID, a purchase flag and an order number.
 */
using System;

[Serializable]
public class ProductInfo
{
  public string productID;
  public bool purchased;
  public int order_id = -1;

  public ProductInfo(string productID, int order_id)
  {
    this.productID = productID;
    this.order_id = order_id;
  }
}
