/*
 * Serializable record of daily-reward timestamps and the current reward level.
 */
using System;

[System.Serializable]
public class DailyRewardInfo
{
	public DateTime previousRewardTime;
	public DateTime mostRecentRewardGivenTime;
	public int currentRewardLevel = 0;
}
