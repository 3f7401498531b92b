// Stand-in for the game's analytics and ads wrapper (Stats.Analytics, Stats.ECBLocation): logs events, asks for interstitials.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Stats
{
	public enum ECBLocation
	{
		OnMainMenu,
		BackHome,
		ERec_OnNormalAd
	}

	public class Analytics
	{
		public static bool DEBUG;
		// Off once the player has bought something; then no interstitial is asked for.
		public static bool adsOn = true;
		public static event Action<string> AdMobShowInterstialEvent;

		static Analytics instance;

		public class CachedLocation
		{
			public int showRate;
		}

		// [0] the game-over location, [1] the base menu (ConfigHelper's AdGameOver2, AdBaseMenu2).
		public CachedLocation[] locationsToCache = { new CachedLocation(), new CachedLocation() };

		public static Analytics Instance()
		{
			if (instance == null)
				instance = new Analytics();
			return instance;
		}

		public static void LogEvent(string name)
		{
			Debug.Log("Analytics: " + name);
		}

		public static void LogEvent(string name, Dictionary<string, object> parameters)
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, object> p in parameters)
				pairs.Add(p.Key + "=" + p.Value);
			Debug.Log("Analytics: " + name + " " + string.Join(", ", pairs));
		}

		public static void LogEvent(string name, params object[] keyValues)
		{
			Debug.Log("Analytics: " + name + " " + Pairs(keyValues));
		}

		public static void LogEventCount(string name, float count, params object[] keyValues)
		{
			Debug.Log("Analytics: " + name + " x" + count + " " + Pairs(keyValues));
		}

		static string Pairs(object[] keyValues)
		{
			List<string> pairs = new List<string>();
			for (int i = 0; i + 1 < keyValues.Length; i += 2)
				pairs.Add(keyValues[i] + "=" + keyValues[i + 1]);
			return string.Join(", ", pairs);
		}

		// The bucket of width step holding value, e.g. 250 with step 100 gives "200-300".
		public static object GetDataRange(float value, int step)
		{
			int low = (int)Math.Floor(value / step) * step;
			return low + "-" + (low + step);
		}

		public static void SetUserLevel(string level)
		{
			Debug.Log("Analytics: user level " + level);
		}

		// Asks for an interstitial at this location while ads are on; true when one is asked for. The ad
		// managers name two locations: "GameOver" (the run's result) and "BaseMenu".
		public static bool ShowAds(ECBLocation location)
		{
			if (!adsOn)
				return false;
			AdMobShowInterstialEvent?.Invoke(location == ECBLocation.ERec_OnNormalAd ? "GameOver" : "BaseMenu");
			return true;
		}

		public static void ShowAdBanner()
		{
			Debug.Log("Analytics: banner shown");
		}

		public static void HideAdBanner()
		{
			Debug.Log("Analytics: banner hidden");
		}

		public static void StartLevel(string level)
		{
			Debug.Log("Analytics: start level " + level);
		}

		public static void FailLevel(string level)
		{
			Debug.Log("Analytics: fail level " + level);
		}

		public static void LogPlayerLevelUp(int level)
		{
			Debug.Log("Analytics: player level up " + level);
		}

		public static void LogPurchaseSuccess(float price, string product)
		{
			Debug.Log("Analytics: purchase " + product + " " + price);
		}

		public static void iap(float money, int moneyType, string item, int count, float price)
		{
			Debug.Log("Analytics: iap " + item + " x" + count + " " + money + " (type " + moneyType + ", price " + price + ")");
		}
	}
}
