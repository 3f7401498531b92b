// Stand-in for the Chartboost Android plug-in (ChartboostAndroid, ChartboostAndroidManager): ads always cached, shown ads close on a later frame.
using System;
using UnityEngine;

public static class ChartboostAndroid
{
	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
	{
		Debug.Log("Chartboost init: " + appId);
	}

	public static void setImpressionsUseActivities(bool useActivities)
	{
	}

	public static void cacheInterstitial(string location)
	{
		Engine.NextFrame(() => ChartboostAndroidManager.DidCacheInterstitial(location));
	}

	public static bool hasCachedInterstitial(string location)
	{
		// Always true in this stub, whereas Chartboost answers true only for a location already
		// cached.
		return true;
	}

	public static void showInterstitial(string location)
	{
		Debug.Log("Chartboost interstitial shown: " + location);
		Engine.NextFrame(() => ChartboostAndroidManager.DidFinishInterstitial(location, "close"));
	}

	public static void cacheRewardedVideo(string location)
	{
		Engine.NextFrame(() => ChartboostAndroidManager.DidCacheRewardedVideo(location));
	}

	public static bool hasCachedRewardedVideo(string location)
	{
		return true;
	}

	// The video is watched to the end (completion with its reward), then closed.
	public static void showRewardedVideo(string location)
	{
		Debug.Log("Chartboost rewarded video shown: " + location);
		Engine.NextFrame(() => {
			// The reward is fixed at 1 here; real Chartboost fires no completion for a video
			// closed early.
			ChartboostAndroidManager.DidCompleteRewardedVideo(1);
			ChartboostAndroidManager.DidFinishRewardedVideo(location, "close");
		});
	}
}

public static class ChartboostAndroidManager
{
	public static event Action<string> didCacheInterstitialEvent;
	public static event Action<string, string> didFailToCacheInterstitialEvent;
	public static event Action<string, string> didFinishInterstitialEvent;
	public static event Action<string> didCacheRewardedVideoEvent;
	public static event Action<string, string> didFailToLoadRewardedVideoEvent;
	public static event Action<string, string> didFinishRewardedVideoEvent;
	public static event Action<int> didCompleteRewardedVideoEvent;

	internal static void DidCacheInterstitial(string location) { didCacheInterstitialEvent?.Invoke(location); }
	internal static void DidFinishInterstitial(string location, string reason) { didFinishInterstitialEvent?.Invoke(location, reason); }
	internal static void DidCacheRewardedVideo(string location) { didCacheRewardedVideoEvent?.Invoke(location); }
	internal static void DidFinishRewardedVideo(string location, string reason) { didFinishRewardedVideoEvent?.Invoke(location, reason); }
	internal static void DidCompleteRewardedVideo(int reward) { didCompleteRewardedVideoEvent?.Invoke(reward); }
}
