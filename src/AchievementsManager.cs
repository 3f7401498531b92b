using System;
using UnityEngine;

/// <summary>
/// Play Games achievements: one per main mission; the id of mission index i is
/// achievementIdFormat with i.
/// </summary>
[Serializable]
public class AchievementsManager : MonoBehaviour
{
	[NonSerialized]
	private static AchievementsManager instance;

	public string achievementIdFormat = "YOUR_ACHIEVEMENT_ID_{0}";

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
		if (PlayGameServices.isSignedIn())
			PlayGameServices.unlockAchievement(string.Format(achievementIdFormat, _missionIndex));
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
