/*
 * Tracks player stamina stored in Database against a wall-clock recharge time. Each frame, if that
 * time has passed and stamina is below maxStamina, Update adds one point and moves the time on one
 * interval. After a long absence, stamina therefore catches up one point per frame. When the app
 * pauses below full, it schedules iOS and Android notifications for full recharge and for comeback
 * reminders. On resume it cancels them all.
 */
using UnityEngine;
using System;


[System.Serializable]
public class StaminaManager : MonoBehaviour 
{
	[System.NonSerialized]
	static private StaminaManager instance;
	public int maxStamina;//最大体力
	public int staminaRechargeTimeInterval;//回復一点体力的时间间隔，单位秒
	public bool showDebug;

	static public new StaminaManager Instance() {
		if( instance == null ) instance = FindObjectOfType(typeof(StaminaManager)) as StaminaManager;
		return instance;
	}
	public new virtual int GetCurrentStamina() { 
		return Database.Instance().player.GetStamina();
	}
	
	public new virtual void Awake()
	{
	}

	
	public new virtual void OnApplicationPause(bool paused){
		if (Database.Instance().player.GetStamina() < maxStamina && paused == true) {
			//当前体力不是满值，所以我们设定离线推送
			var pushTimes = PlayerPrefs.GetInt("PushTimes", 0);

			var fireTime = new DateTime();
			{
				fireTime = DateTime.Now + new TimeSpan(0, 0, (int)GetFullRechargeDuration()); //计算下次推送的时间
				string rechargeMsg = Language.Get ("Notification_StaminaRecharge", "Share"); //推送文案
				// Schedules only when the fire time's hour falls between 8 and 21. pushTimes
				// counts the notifications scheduled this way.
				if (fireTime.Hour < 22 && fireTime.Hour > 7) {
					UnityiOSUtility.SetNotifyAlarm( rechargeMsg, GetFullRechargeDuration() );
					Debug.Log("start to emmit notification rechargeMsg: " + rechargeMsg);
					EtceteraAndroid.scheduleNotification((long)GetFullRechargeDuration(), rechargeMsg, string.Empty, rechargeMsg, string.Empty);
					pushTimes ++; //存储当前推送条数++
				}
			}

			PlayerPrefs.SetInt("PushTimes", pushTimes);

			string comebackMsg = Language.Get("Notification_Comeback", "Share");

			// The reminders at 7 and 30 days are scheduled only if the pause happens between hours
			// 8 and 21.
			if(DateTime.Now.Hour < 22)
				if(DateTime.Now.Hour > 7)
			{
				UnityiOSUtility.SetNotifyAlarm( comebackMsg, 7 * 24 * 60 * 60 );
				UnityiOSUtility.SetNotifyAlarm( comebackMsg, 30 * 24 * 60 * 60 );
				EtceteraAndroid.scheduleNotification(7 * 24 * 60 * 60L, string.Empty, string.Empty, comebackMsg, string.Empty);
				EtceteraAndroid.scheduleNotification(30 * 24 * 60 * 60L, string.Empty, string.Empty, comebackMsg, string.Empty);
			}
		}
		else if (!paused) {
			//恢复意味着玩家回来了~取消推送
			UnityiOSUtility.RemoveNotifyAlarm();
			EtceteraAndroid.cancelAllNotification();
		}
	}
	
	public new virtual float GetFullRechargeDuration()
	{ 
		// Adds the time left until the next point to one interval for each further missing point.
		// Example: max 5, stamina 2, interval 600 and the next point due in 120 s give 120 + 600*2
		// = 1320 s.
		var offset = Database.Instance().player.nextRechargeTime - DateTime.Now;
		var r = staminaRechargeTimeInterval * (maxStamina - Database.Instance().player.GetStamina() - 1); 
		if (r <= 0) r = 0;
		return (float)(offset.TotalSeconds + r); 
	}

	public new virtual void DecreaseStamina()
	{
		var timeSpan = new TimeSpan(0, 0, staminaRechargeTimeInterval); 

		// Spending from full starts the timer one interval from now. Below full, the running timer
		// continues unchanged.
		if(Database.Instance().player.GetStamina() == maxStamina)
			Database.Instance().player.nextRechargeTime = DateTime.Now + timeSpan;

		if(Database.Instance().player.GetStamina() > 0)
			Database.Instance().AddStamina(-1);
		
		Database.Instance().Save();
	}

	public new virtual bool StaminaCheck(){
		bool result = true;

		bool inTutorial = false;
		// During the gameplay tutorial the check passes regardless of stamina.
		if(TutorialManager.Instance().InTutorial(TutorialStage.Gameplay))
			inTutorial = true;

		if(!inTutorial){
			if(GetCurrentStamina() > 0)
				result = true;
			else 
				result = false;
		}
		return result;
	}

	public new virtual void Update()
	{
		if(DateTime.Now >= Database.Instance().player.nextRechargeTime)
		{
			RechargeStamina();
		}

		// The L key spends a point and the K key adds one directly.
		if(Input.GetKeyDown(KeyCode.L))
		{
			DecreaseStamina();
		}
		
		if(Input.GetKeyDown(KeyCode.K))
		{
			Database.Instance().AddStamina(1);
		}
	}

	public new virtual void FullStamina()
	{
		//体力满值
		Database.Instance().SetStamina( maxStamina );
	}

	// 回复体力的每一个时刻调用
	public new virtual void RechargeStamina()
	{
		if(Database.Instance().player.GetStamina() < maxStamina)
		{
			IncreaseStamina();
			UpdateNextRechargeTime();
		}
	}
	
	
	// 恢复体力
	public new virtual void IncreaseStamina() 
	{
		Database.Instance().AddStamina( 1 );
	}
	
	// 更新下次回复体力的时刻
	public new virtual void UpdateNextRechargeTime() 
	{
		var timeSpan = new TimeSpan(0, 0, staminaRechargeTimeInterval); // staminaRechargeTimeInterval单位秒
		Database.Instance().player.nextRechargeTime += timeSpan;
		
		Database.Instance().Save();
	}

}
