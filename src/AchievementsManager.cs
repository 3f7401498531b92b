using System;
using UnityEngine;

/// <summary>
/// Play Games achievements: one per main mission, achievementIds[i] for mission index i.
/// </summary>
[Serializable]
public class AchievementsManager : MonoBehaviour
{
	[NonSerialized]
	private static AchievementsManager instance;

	public string[] achievementIds;

	public static AchievementsManager Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(AchievementsManager)) as AchievementsManager;
		}
		return instance;
	}

	public virtual void UnlockAchievement(int _missionIndex)
	{
		if (_missionIndex < achievementIds.Length && PlayGameServices.isSignedIn())
			PlayGameServices.unlockAchievement(achievementIds[_missionIndex]);
	}

	/// <summary>
	/// Signs in first when needed; the list shows on the next call.
	/// </summary>
	public virtual void ShowAchievements()
	{
		if (!PlayGameServices.isSignedIn())
			GooglePlayServicesMgr.Instance().Authenticate();
		else
			PlayGameServices.showAchievements();
	}
}
