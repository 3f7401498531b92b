// Stand-in for the AdColony video ads plug-in (AdColony): videos are available and play to the end.
using System;
using UnityEngine;

public static class AdColony
{
	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;
	public static Action<bool, string> OnAdAvailabilityChange;
	public static Action<bool, string, int> OnV4VCResult;

	public static void Configure(string appVersion, string appId, string[] zoneIds)
	{
		Debug.Log("AdColony configured: " + appId);
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return true;
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return true;
	}

	// A rewarded video: it starts on the next frame, ends on the one after, then reports its reward (1 "reward").
	public static void ShowV4VC(bool popup, string zoneId)
	{
		Play(zoneId, true);
	}

	public static void ShowVideoAd(string zoneId)
	{
		Play(zoneId, false);
	}

	static void Play(string zoneId, bool rewarded)
	{
		Debug.Log("AdColony video shown: " + zoneId);
		Engine.NextFrame(() => {
			OnVideoStarted?.Invoke();
			Engine.NextFrame(() => {
				OnVideoFinished?.Invoke(true);
				if (rewarded)
					OnV4VCResult?.Invoke(true, "reward", 1);
			});
		});
	}
}
