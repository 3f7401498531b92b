// Stand-in for the Tapjoy offerwall plug-in (TapjoyPlugin, TapjoyEvent, TapjoyViewType): the balance is a setting.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TapjoyPlugin
{
	// The player's offerwall balance (points earned on the wall); a test or the start program sets it.
	public static int tapPoints;

	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;
	public static event Action<int> getTapPointsSucceeded;
	public static event Action getTapPointsFailed;
	public static event Action<int> spendTapPointsSucceeded;
	public static event Action spendTapPointsFailed;
	public static event Action awardTapPointsSucceeded;
	public static event Action awardTapPointsFailed;
	public static event Action<int> tapPointsEarned;
	public static event Action getFullScreenAdSucceeded;
	public static event Action getFullScreenAdFailed;
	public static event Action getDisplayAdSucceeded;
	public static event Action getDisplayAdFailed;
	public static event Action videoAdStarted;
	public static event Action videoAdFailed;
	public static event Action videoAdCompleted;
	public static event Action<TapjoyViewType> viewOpened;
	public static event Action<TapjoyViewType> viewClosed;
	public static event Action showOffersFailed;

	public static void RequestTapjoyConnect(string appId, string secretKey, Dictionary<string, object> flags)
	{
		Engine.NextFrame(() => connectCallSucceeded?.Invoke());
	}

	public static void AppPause()
	{
	}

	public static void AppResume()
	{
	}

	public static void GetTapPoints()
	{
		Engine.NextFrame(() => getTapPointsSucceeded?.Invoke(tapPoints));
	}

	public static int QueryTapPoints()
	{
		return tapPoints;
	}

	// Answers with the balance left, or fails when the balance is short.
	public static void SpendTapPoints(int points)
	{
		bool ok = points <= tapPoints;
		if (ok)
			tapPoints -= points;
		int left = tapPoints;
		Engine.NextFrame(() => {
			if (ok)
				spendTapPointsSucceeded?.Invoke(left);
			else
				spendTapPointsFailed?.Invoke();
		});
	}

	// The wall opens on the next frame and is closed on the one after.
	public static void ShowOffers()
	{
		Debug.Log("Tapjoy offerwall shown");
		Engine.NextFrame(() => {
			viewOpened?.Invoke(TapjoyViewType.OFFERWALL);
			Engine.NextFrame(() => viewClosed?.Invoke(TapjoyViewType.OFFERWALL));
		});
	}

	public static void ShowDisplayAd()
	{
		Debug.Log("Tapjoy display ad shown");
	}

	public static void ShowFullScreenAd()
	{
		Debug.Log("Tapjoy full screen ad shown");
	}

	public static void ShowDefaultEarnedCurrencyAlert()
	{
		Debug.Log("Tapjoy earned currency alert shown");
	}
}

public class TapjoyEvent
{
}

public enum TapjoyViewType
{
	OFFERWALL
}
