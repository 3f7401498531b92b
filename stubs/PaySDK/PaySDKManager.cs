// Stand-in for the carrier billing SDK's manager (PaySDKManager): its events, and a payment that is never made.
using System;
using UnityEngine;

public static class PaySDKManager
{
	public static event Action<string> loginEvent;
	public static event Action<string> currentUserNameEvent;
	public static event Action logoutEvent;
	public static event Action userCloseViewEvent;

	// The answer to pay: paySucceededEvent(productId) or payFailedEvent(error), on a later frame.
	public static event Action<string> paySucceededEvent;
	public static event Action<string> payFailedEvent;

	static int testPaid;

	// productId is the product's carrier pay-code JSON. Fails (unpaid) unless a test called testPayNext.
	public static void pay(string productId, string productName, string price)
	{
		bool paid = testPaid > 0;
		if (paid)
			testPaid--;
		Debug.Log("PaySDK pay " + productName + " (" + price + "): " + (paid ? "paid (test)" : "not paid"));
		Engine.NextFrame(() => {
			if (paid)
				paySucceededEvent?.Invoke(productId);
			else
				payFailedEvent?.Invoke("payment for " + productName + " not made");
		});
	}

	// Test-only: the next pay call is paid. Nothing in the game calls this.
	public static void testPayNext()
	{
		testPaid++;
	}
}
