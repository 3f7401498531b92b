// Stand-in for Prime31's Google Play billing events (GoogleIABManager) and their GooglePurchase/GoogleSkuInfo.
using System;
using System.Collections.Generic;

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;

	internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
	internal static void QueryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
	internal static void PurchaseSucceeded(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
	internal static void PurchaseFailed(string error) { purchaseFailedEvent?.Invoke(error); }
	internal static void ConsumePurchaseSucceeded(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
}

/// <summary>
/// Only productId here; the plug-in's purchase also has order and token fields.
/// </summary>
public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}
