// Stand-in for the AdMob Android plug-in (AdMobAndroid, AdMobAndroidManager): an interstitial is always ready and closes after showing.
using System;
using UnityEngine;

public static class AdMobAndroid
{
	public static void requestInterstital(string adUnitId)
	{
		Engine.NextFrame(AdMobAndroidManager.InterstitialReceivedAd);
	}

	public static bool isInterstitalReady()
	{
		// Always true in this stub; the real plug-in reports ready only once an interstitial has
		// loaded.
		return true;
	}

	public static void displayInterstital()
	{
		Debug.Log("AdMob interstitial shown");
		Engine.NextFrame(() => {
			AdMobAndroidManager.InterstitialPresentingScreen();
			Engine.NextFrame(AdMobAndroidManager.InterstitialDismissingScreen);
		});
	}
}

public static class AdMobAndroidManager
{
	public static event Action receivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action presentingScreenEvent;
	public static event Action dismissingScreenEvent;
	public static event Action leavingApplicationEvent;
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;
	public static event Action interstitialPresentingScreenEvent;
	public static event Action interstitialDismissingScreenEvent;
	public static event Action interstitialLeavingApplicationEvent;

	internal static void InterstitialReceivedAd() { interstitialReceivedAdEvent?.Invoke(); }
	internal static void InterstitialPresentingScreen() { interstitialPresentingScreenEvent?.Invoke(); }
	internal static void InterstitialDismissingScreen() { interstitialDismissingScreenEvent?.Invoke(); }
}
