// Stand-in for Facebook's Audience Network plug-in component (AudienceNetworkPlugin): ads always cached; showing logs a line.
using UnityEngine;

public class AudienceNetworkPlugin : MonoBehaviour
{
	public void AddTestDevice(string deviceId)
	{
	}

	public void LoadAd(string placementId)
	{
	}

	public bool IsAdCached(string placementId)
	{
		return true;
	}

	public void ShowAd(string placementId)
	{
		Debug.Log("Audience Network ad shown: " + placementId);
	}
}
