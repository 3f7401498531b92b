// Stand-in for the in-house offerwall module (AdSDK): logs the point checks it is asked for.
using UnityEngine;

public static class AdSDK
{
	public static string joyKey = string.Empty;

	public static void RequestOnlinePointCheck(string key)
	{
		Debug.Log("AdSDK: online point check " + key);
	}
}
