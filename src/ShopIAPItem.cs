using System;
using System.Collections;
using UniParseJSON;

/// <summary>
/// A product to buy and its purchase. The product table is kept as JSON text (a Hashtable cannot be
/// serialized) and, while in memory, as the original table, whose values ShopManager unboxes.
/// iapfish goes through Google Play billing, every other type through the carrier SDK.
/// </summary>
[System.Serializable]
public class ShopIAPItem
{
	public string product;

	[NonSerialized]
	private Hashtable table;

	public virtual void SetProduct(Hashtable _product)
	{
		table = _product;
		product = JSONHelper.JsonEncode(_product);
	}

	/// <summary>
	/// A table read back from JSON gets its whole numbers as ints again, as SetProduct had them.
	/// </summary>
	public virtual Hashtable GetProduct()
	{
		if (table == null && !string.IsNullOrEmpty(product))
		{
			table = JSONHelper.JsonDecode(product) as Hashtable;
			foreach (object k in new ArrayList(table.Keys))
			{
				if (table[k] is double && (double)table[k] == Math.Floor((double)table[k]))
					table[k] = (int)(double)table[k];
			}
		}
		return table;
	}

	public virtual TransactionRecord RequestDeal()
	{
		return RequestDeal(ShopManager.Instance().GetRandomID());
	}

	public virtual TransactionRecord RequestDeal(string _dealId)
	{
		Hashtable p = GetProduct();
		TransactionRecord record = new TransactionRecord();
		record.dealID = _dealId;
		record.detail = this;
		record.state = TransactionState.Todo;
		if (p.ContainsKey("fish"))
			record.fish = Convert.ToInt32(p["fish"]);
		ShopManager.Instance().AddTransaction(record);

		if ((string)p["type"] == "iapfish")
		{
			// ShopManager hears the success itself (UserCloseView validates and pays).
			GoogleIABManager.purchaseSucceededEvent += GooglePurchaseSucceeded;
			GoogleIABManager.purchaseFailedEvent += GooglePurchaseFailed;
			GoogleIAB.purchaseProduct((string)p["productid"]);
		}
		else
		{
			PaySDKManager.paySucceededEvent += CarrierPaySucceeded;
			PaySDKManager.payFailedEvent += CarrierPayFailed;
			PaySDKManager.pay((string)p["productid"], (string)p["productname"], (string)p["price"]);
		}
		return record;
	}

	private void StopListening()
	{
		GoogleIABManager.purchaseSucceededEvent -= GooglePurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= GooglePurchaseFailed;
		PaySDKManager.paySucceededEvent -= CarrierPaySucceeded;
		PaySDKManager.payFailedEvent -= CarrierPayFailed;
	}

	private void GooglePurchaseSucceeded(GooglePurchase _purchase)
	{
		StopListening();
	}

	private void GooglePurchaseFailed(string _error)
	{
		StopListening();
		ShopManager.Instance().PurchaseItemFailed();
	}

	private void CarrierPaySucceeded(string _productId)
	{
		StopListening();
		ShopManager.Instance().PurchaseItemSuccess();
	}

	private void CarrierPayFailed(string _error)
	{
		StopListening();
		ShopManager.Instance().PurchaseItemFailed();
	}
}
