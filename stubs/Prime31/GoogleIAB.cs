// Stand-in for Prime31's Google Play in-app billing plug-in (GoogleIAB): billing is supported, but nothing gets paid.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	static List<string> owned = new List<string>();
	static List<string> testPaid = new List<string>();

	public static void init(string publicKey)
	{
		Engine.NextFrame(GoogleIABManager.BillingSupported);
	}

	// Answers the products bought and not yet consumed; no price list comes back.
	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		foreach (string sku in skus)
			if (owned.Contains(sku))
				purchases.Add(new GooglePurchase { productId = sku });
		Engine.NextFrame(() => GoogleIABManager.QueryInventorySucceeded(purchases, new List<GoogleSkuInfo>()));
	}

	// Fails (unpaid) unless a test let this product be paid with testPayNext.
	public static void purchaseProduct(string sku)
	{
		bool paid = testPaid.Remove(sku);
		if (paid)
			owned.Add(sku);
		Debug.Log("GoogleIAB purchase " + sku + (paid ? ": paid (test)" : ": not paid"));
		Engine.NextFrame(() => {
			if (paid)
				GoogleIABManager.PurchaseSucceeded(new GooglePurchase { productId = sku });
			else
				GoogleIABManager.PurchaseFailed("purchase of " + sku + " not paid");
		});
	}

	public static void consumeProduct(string sku)
	{
		if (owned.Remove(sku))
			Engine.NextFrame(() => GoogleIABManager.ConsumePurchaseSucceeded(new GooglePurchase { productId = sku }));
	}

	// Test-only: the next purchaseProduct(sku) is paid. Nothing in the game calls this.
	public static void testPayNext(string sku)
	{
		testPaid.Add(sku);
	}
}
