/*
 * Decides whether a daily reward is due and tracks a streak index into rewards. RequestDateTime
 * passes the local clock to GetSeverDateTime, which shows the reward panel on the ready menu when
 * CanGiveDailyReward agrees. CanGiveDailyReward counts whole days since previousRewardTime: fewer
 * than 1 grants nothing, 1 advances the streak, and 2 or more restarts it at 0. Both granting
 * cases save through Database.
 */
using System;
using UnityEngine;

[Serializable]
public class CReward
{
	public ERewardType rewardType;
	public ShipSkillType item;
	public int amount;
}

[Serializable]
public class DailyRewardManager : MonoBehaviour 
{
    [NonSerialized]
    static DailyRewardManager instance;

	public CReward[] rewards;

	/// <summary>
	/// Both times are set to midnight of the day a reward is granted.
	/// </summary>
	public DateTime previousRewardTime;
	public DateTime mostRecentRewardGivenTime;
	
	public int currentRewardLevel = 0;
	
	//Testing
	public bool test = false;
	/// <summary>
	/// When test is true, testDays replaces the computed day count.
	/// </summary>
	public float testDays = 0;
	
	public DateTime currentTime;
	
    public static DailyRewardManager Instance()
    {
        if ( instance == null )
        {
            instance = FindObjectOfType(typeof(DailyRewardManager)) as DailyRewardManager;
        }
        return instance;
    }

	public virtual void RequestDateTime()
	{
		DateTime t = System.DateTime.Now;
        GetSeverDateTime(t);
	}
	
	public virtual void GetSeverDateTime(DateTime _dateTime)
	{
		currentTime = _dateTime;
		
		// Checks only while the ready menu is current and its ready panel is inactive.
		if(MenuSystem.Instance().curMenu == MenuSystem.Instance().readyMenu && !MenuSystem.Instance().readyMenu.readyPanel.gameObject.activeInHierarchy)
		{
			if(CanGiveDailyReward())
			{
				MenuSystem.Instance().dailyRewardPanel.ShowMenu();
			}
		}
	}
	
	
	/// <summary>
	/// Applies the same day bands to DateTime.Now without changing any state. TimeSpan.Days
	/// truncates, so 1 day 23 hours counts as 1.
	/// </summary>
	public virtual bool LocalCheckDailReward()
	{
		DateTime t = System.DateTime.Now;
		
		if(t < mostRecentRewardGivenTime)
		{
			return false;
		}
		
		TimeSpan timeRange = t - previousRewardTime;

		float days = timeRange.Days;
		
		if(test) days = testDays;
		
		if(days < 0)
		{
			return false;
		}
		
		if((days >= 0) && (days < 1.0f))
		{
			return false; // Not enough time has passed 
		}
		
		if((days >= 1f) && (days < 2.0f))
		{
			return true; // Time to give DR
		}
		
		if((days >= 2f))
		{
			return true; // Time to give DR but You've missed days. Ouch! Back to level 1 and out of pocket :(.
		}
	
		return false;
	}
	
	public virtual bool CanGiveDailyReward()
	{
		bool canGiveDailyReward = false;

		if(Stats.Analytics.DEBUG) Debug.Log("Current Time : " + currentTime);
		
		if(Stats.Analytics.DEBUG) Debug.Log("Previous Time : " + previousRewardTime);

		if(Stats.Analytics.DEBUG) Debug.Log("Most Recent Reward Given Time : " + mostRecentRewardGivenTime);

		// A current time earlier than the last grant returns false, though it still saves.
		if(currentTime < mostRecentRewardGivenTime)
		{
			if(Stats.Analytics.DEBUG) Debug.Log("Possible System clock hack attempt detected : Returning false");

			Database.Instance().Save();
			
			return false;
		}
		
		TimeSpan timeRange = currentTime - previousRewardTime;

		if(Stats.Analytics.DEBUG) Debug.Log("TimeSpan : " + timeRange);

		if(Stats.Analytics.DEBUG) Debug.Log("TimeSpan Days: " + timeRange.Days);

		// Because previousRewardTime is stored at midnight, a grant on one day followed by a check
		// the next day at 08:00 gives a span of 1 day 8 hours, so Days is 1. A check two days
		// later gives 2.
		float days = timeRange.Days;

		if(Stats.Analytics.DEBUG) Debug.Log(timeRange);
		
		if(currentTime < previousRewardTime)
		{
			if(Stats.Analytics.DEBUG) Debug.Log("SHOULD NOT HAPPEN, CURRENT TIME SHOULD ALWAYS BE AHEAD OF PREVIOUS REWARD TIME ( OR EQUAL TO )"); 
		}
		else
		{
			if(Stats.Analytics.DEBUG) Debug.Log("CURRENT TIME AHEAD OF PREVIOUS REWARD TIME"); 
		}
		
		// Midnight of the current date, used as the new grant time.
		DateTime newDateTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);
		
		if(Stats.Analytics.DEBUG) Debug.Log(newDateTime);
		
		if(test)
		{
			days = testDays;
		}
		
		
		if(days < 0)
		{
			if(Stats.Analytics.DEBUG) Debug.Log("DAYS < 0");
		}
		else
		if((days >= 0) && (days < 1.0f))
		{
			if(Stats.Analytics.DEBUG) Debug.Log("DAYS >= 0.0 && < 1.0"); 
			// Returns false. not enough time has passed between rewards.
		}
		else
		if((days >= 1f) && (days < 2.0f))
		{
			if(Stats.Analytics.DEBUG) Debug.Log("DAYS >= 1 && < 2.0"); 
			
			previousRewardTime = newDateTime; 
			
			currentRewardLevel++;
			
			// Keeps the streak on the last reward. With 7 rewards, level 6 increments to 7 and is
			// set back to 6.
			if(currentRewardLevel >= rewards.Length-1) currentRewardLevel = rewards.Length-1;
			
			canGiveDailyReward = true;
			
			
			
			mostRecentRewardGivenTime = newDateTime;
			
			if(Stats.Analytics.DEBUG) GetRewardInfo();

			Database.Instance().Save();
		}
		else
		if((days >= 2f))
		{
			if(Stats.Analytics.DEBUG) Debug.Log("DAYS >= 2.0 "); 

			// Start Over
			currentRewardLevel = 0;
			
			previousRewardTime = newDateTime; 
			
			canGiveDailyReward = true;
			
			mostRecentRewardGivenTime = newDateTime;
			
			if(Stats.Analytics.DEBUG) GetRewardInfo();
			
			Database.Instance().Save();
		}
		
		
		return canGiveDailyReward;
	}
	
	
	public virtual CReward GetRewardInfo()
	{
		// Clamps and writes the clamped value back into currentRewardLevel before indexing.
		currentRewardLevel = Mathf.Clamp(currentRewardLevel, 0, rewards.Length -1);
		
		if(Stats.Analytics.DEBUG) Debug.Log("GiveReward : " + rewards[currentRewardLevel].rewardType);

		if(Stats.Analytics.DEBUG) Debug.Log("Reward Amount: " + rewards[currentRewardLevel].amount);
		
		return rewards[currentRewardLevel];
	}

	public virtual CReward GetNextRewardInfo()
	{
		// Clamps without storing, so on the last level the last reward is returned again.
		int nextRewardLevel = currentRewardLevel + 1;
		
		nextRewardLevel = Mathf.Clamp(nextRewardLevel, 0, rewards.Length -1);

		

		return rewards[nextRewardLevel];
	}
	
    public virtual void Main()
    {
    }

}
