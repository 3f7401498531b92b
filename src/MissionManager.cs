/*
 * Turns gameplay events into progress on the missions of the current level. LoadMission picks the
 * missions, OnGameStart copies each mission's persistent clear flag into its in-level flag, and
 * the Report methods feed SetProgress (absolute values) or AddProgress (deltas), with ClearMission
 * running once the goal is reached. Avoidance missions start at their goal through the Init
 * methods, lose progress on each violation, and are cleared by the Check methods only if nothing
 * was lost. onGameEnd logs failures and resets per-level progress, and a separate Hashtable of
 * mission state round-trips through JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 67 // it is never used warnings

public class MissionManager : MonoBehaviour
{
	[NonSerialized]
	private static MissionManager instance;
	public ObjectiveCompleteNotification objectiveNotice;
	// constants
	public string[] missionTypeString;
	public GameObject[] missionTypeIcon;
	public GameObject[] enemyIcon;		// setup in editor
	public GameObject[] itemIcon;         // setup in editor
	public MissionDetail[] missionList;
	public int curMissionIndex;
	public int repeatIndex = 10;			// setup in editor
	public List<MissionDetail> curMissionList;
    public Hashtable missionStateHash;
	public bool saveAfterFinish;
	
	/// <summary>
	/// Caches the first MissionManager found in the scene; if there is none, null is returned and
	/// the next call searches again.
	/// </summary>
	public static MissionManager Instance ()
	{
		if (instance == null)
			instance =FindObjectOfType (typeof(MissionManager)) as MissionManager;
		
		return instance;
	}
	/// <summary>
	/// If decoding throws, the warning is logged and the previous table is kept; the finally block
	/// turns a null table, which is also what a non-Hashtable result becomes through the as cast,
	/// into an empty one.
	/// </summary>
	public virtual void LoadMissionState (string _missionStr)
	{
		try {

			missionStateHash = UniParseJSON.JSONHelper.JsonDecode (_missionStr) as Hashtable;
		} catch (System.Exception e) {
			Debug.LogWarning (e.ToString ());
		} finally {
			if (missionStateHash == null) {
				missionStateHash = new Hashtable ();
			}
		}
	}
	public virtual void ResetMissionStateHash ()
	{
		missionStateHash = new Hashtable ();
	}	
	/// <summary>
	/// For each mission cleared during this level whose IsClear is still false, calls SetClear with
	/// the mission's own clear field and grants its reward; missions already clear are skipped, and
	/// the mission count text is refreshed afterwards.
	/// </summary>
	public virtual void UpdateLevelClear ()
	{
		for(int i=0;i<curMissionList.Count;i++)
		{
			if(!curMissionList[i].IsClear()&&curMissionList[i].IsClearInLevel())
			{
				curMissionList[i].SetClear(curMissionList[i].clear);
				curMissionList[i].GetReward();
			}
		}
		ConfigHelper.Instance().UpdateMissionCountText();
	}
	
	public virtual string SaveMissionState ()
	{
		if (missionStateHash == null)
						missionStateHash = new Hashtable ();
		return UniParseJSON.JSONHelper.JsonEncode (missionStateHash);
	}

	/// <summary>
	/// Fraction of the goal reached, e.g. progress 3 with goal 10 gives 0.3; this is float
	/// division, so a goal of 0 yields Infinity or NaN rather than throwing.
	/// </summary>
	public virtual float GetProgress (MissionDetail _detail)
	{
		return ((float)_detail.progress)*1f/((float)_detail.goal);
	}
	/// <summary>
	/// Uncleared missions are logged and sent to analytics as failures, then every mission, cleared
	/// or not, has its progress and in-level clear flag reset.
	/// </summary>
	public virtual void onGameEnd ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if(!detail.IsClear())
			{
				Debug.Log(string.Format("mission {0} failed", detail.mid));
				Stats.Analytics.FailLevel(string.Format("{0}:{1}", detail.mid , GetMissionDescriptionInEditor(detail)));
			}
			detail.progress = 0;
			detail.SetClearInLevel(false);
		}
		objectiveNotice.ingame = false;
	}
	
	/// <summary>
	/// Endless mode plays only the mission at curMissionIndex and persists clears; daily levels
	/// play all of the level's missions without saving. Any other mode leaves the list empty and
	/// saveAfterFinish unchanged. Must run before OnGameStart and the Init methods.
	/// </summary>
	public virtual  void LoadMission (Level _level)
	{
		EnemyManager em = EnemyManager.Instance ();
		
		curMissionList.Clear ();
		if (_level.mode == GameMode.Endless) {
			curMissionList.Add (missionList[curMissionIndex]);
			saveAfterFinish = true;
		} else if (_level.mode == GameMode.DailyLevel) {
			saveAfterFinish = false;
			for (int i = 0; i < _level.missionList.Length; i++) {
				curMissionList.Add (_level.missionList [i]);
			}
		}
		
	}
	public virtual void OnGameStart ()
	{
		objectiveNotice.ingame = true;
		
		
		//check every mission to see if it is already completed
		for (int i = 0; i < curMissionList.Count; i++) {
			// Already-cleared missions start as cleared in level, so SetProgress and AddProgress
			// ignore them for this run.
			curMissionList [i].SetClearInLevel (curMissionList [i].IsClear ());
			if(!curMissionList[i].IsClear())
			{
				Debug.Log(string.Format("start mission {0}", curMissionList[i].mid));
				Stats.Analytics.StartLevel(string.Format("{0}:{1}", curMissionList[i].mid , GetMissionDescriptionInEditor(curMissionList[i])));
			}
		}
	}
	
	public virtual void ClearMission (MissionDetail _detail)
	{
		DebugMgr.Log ("testing ClearMission");
		_detail.SetClearInLevel (true);
		objectiveNotice.ShowNotification (GetMissionDescription (_detail));
		
		//save only for endless mode
		if (saveAfterFinish) {
			_detail.SetClearInLevel (true);
			_detail.SetClear (true);
			Database.Instance ().Save ();
		} else
			_detail.SetClearInLevel (true);


		// Reference comparison: achievements are handled only when the cleared mission is the
		// current missionList entry, the one endless mode loads.
		if(_detail==missionList[curMissionIndex])
		{
			// PlayerPrefs gives 0 when the key is absent, and the stored index only rises; e.g. a
			// stored 3 with curMissionIndex 5 stores 5 and unlocks achievements 0 through 5.
			int achievementIndex = PlayerPrefs.GetInt("GooglePlayAchievementIndex");
			if(achievementIndex<curMissionIndex)
			{
				//reach a new mission, unlock the achievement
				achievementIndex=curMissionIndex;
				PlayerPrefs.SetInt("GooglePlayAchievementIndex",achievementIndex);
			}
			DebugMgr.Log("achievementIndex in clearmission: "+achievementIndex);
			for(int i=0;i<=achievementIndex;i++)
			{
				AchievementsManager.Instance().UnlockAchievement(i);
			}
		}
		
	}
	/// <summary>
	/// Ignored during the gameplay tutorial and once the mission is cleared in this level; e.g. a
	/// FlyDistance goal of 150 clears when 150 or more is passed in.
	/// </summary>
	public virtual void SetProgress (MissionDetail _detail,int _progress)
	{
		if (TutorialManager .Instance ().InTutorial (TutorialStage .Gameplay) )
						return;
		if (!_detail.IsClearInLevel ()) {
			_detail.progress = _progress;
			if (_detail.progress >= _detail.goal) {
				ClearMission (_detail);
			}
		}
	}
	/// <summary>
	/// Adds a signed delta and floors the total at 0; e.g. NoCannonFired with goal 1 starts at 1,
	/// one shot gives 0, and a second shot stays at 0.
	/// </summary>
	public virtual void AddProgress (MissionDetail _detail,int _progress)
	{
		if (TutorialManager .Instance ().InTutorial (TutorialStage .Gameplay) )
			return;
		if (!_detail.IsClearInLevel ()) {
			_detail.progress += _progress;
			if (_detail.progress < 0)
				_detail.progress = 0;
			if (_detail.progress >= _detail.goal) {
				ClearMission (_detail);
			}
		}
	}
	public virtual List<MissionDetail> GetCurMissions ()
	{
		return curMissionList;
	}
	
	/// <summary>
	/// Throws ArgumentOutOfRangeException when curMissionList is empty.
	/// </summary>
	public virtual MissionDetail GetCurMission ()
	{
		return curMissionList[0];
	}
	
	/// <summary>
	/// enemyIcon is expected to hold one entry per enemy type value, then a slot for All
	/// (second-to-last) and one for EnemyBossAll (last). Item missions index itemIcon by skill
	/// value, and other types index missionTypeIcon by mission type value.
	/// </summary>
	public virtual GameObject GetMissionIcon (MissionDetail _detail)
	{
		if(_detail.type==EMissionType.KillEnemies)
		{
			if(_detail.enemyType==EnemyType.All)
				return enemyIcon[enemyIcon.Length-2];
			if(_detail.enemyType==EnemyType.EnemyBossAll)
			{
			return enemyIcon[enemyIcon.Length-1];
			}
				return enemyIcon[((int)_detail.enemyType)];
		}
		else if(_detail.type==EMissionType.SurviveShipHit)
		{
			if(_detail.enemyType==EnemyType.All)
				return enemyIcon[enemyIcon.Length-2];
			if(_detail.enemyType==EnemyType.EnemyBossAll)
			{
				return enemyIcon[enemyIcon.Length-1];
			}
				return enemyIcon[((int)_detail.enemyType)];
		}
		else if(_detail.type==EMissionType.UseItem)
		{
			return itemIcon[((int)_detail.shipSkill)];
		}
		else
			return  missionTypeIcon[((int)_detail.type)];
	}
	
	public virtual GameObject GetCurMissionIcon ()
	{
		return GetMissionIcon (GetCurMission ());
	}
	
	public virtual string GetCurMissionDescription ()
	{
		return GetMissionDescription (GetCurMission ());
	}

	/// <summary>
	/// Fills the localized format string by type: item name for UseItem; goal then enemy name for
	/// the kill, freeze and ship-hit types; goal, enemy and weapon name for KillEnemiesWithWeapon;
	/// only the goal otherwise.
	/// </summary>
	public virtual string GetMissionDescription (MissionDetail _detail)
	{
		string strs = Language.Get (missionTypeString [((int)_detail.type)], "Missions");
		string ret = "";
		if (_detail.type == EMissionType.UseItem) {
			string strShipSkill = Language.Get (_detail.shipSkill.ToString (), "Item");
			ret = string.Format (strs, strShipSkill);
		} else if (_detail.type == EMissionType.KillEnemies|| _detail.type == EMissionType.FrozenKillEnemies || _detail.type == EMissionType.FreezeEnemy) {
			string strEnemy = Language.Get (_detail.enemyType.ToString (), "Enemy");
			ret = string.Format (strs, _detail.goal, strEnemy);
		} else if (_detail.type == EMissionType.KillEnemiesWithWeapon) {
			string strEnemy = Language.Get (_detail.enemyType.ToString (), "Enemy");
			WeaponManager wm = WeaponManager.Instance ();
			// Weapon display names are looked up as the weapon's name plus _Name in the Cats
			// category.
			string strWeapon = Language.Get (wm.weapons [((int)_detail.weapon)].name+"_Name", "Cats");
			ret = string.Format (strs, _detail.goal, strEnemy, strWeapon);
		} else if (_detail.type == EMissionType.SurviveShipHit) {
			string strEnemy = Language.Get (_detail.enemyType.ToString (), "Enemy");
			ret = string.Format (strs, _detail.goal, strEnemy);
		} else
			ret = string.Format (strs, _detail.goal);
		return ret;
	}
	/// <summary>
	/// Same placeholder layout as GetMissionDescription, but with raw format strings and enum
	/// names, giving language-independent text for logs and analytics.
	/// </summary>
	public virtual string GetMissionDescriptionInEditor (MissionDetail _detail)
	{
		string strs = missionTypeString [((int)_detail.type)];
		string ret = "";
		if (_detail.type == EMissionType.UseItem) {
			ret = string.Format (strs, _detail.shipSkill.ToString ());
		} else if (_detail.type == EMissionType.KillEnemies|| _detail.type == EMissionType.FrozenKillEnemies|| _detail.type == EMissionType.FreezeEnemy) {
			ret = string.Format (strs, _detail.goal, _detail.enemyType.ToString ());
		} else if (_detail.type == EMissionType.KillEnemiesWithWeapon) {
			ret = string.Format (strs, _detail.goal, _detail.enemyType.ToString (), _detail.weapon.ToString ());
		} else if (_detail.type == EMissionType.SurviveShipHit) {
			ret = string.Format (strs, _detail.goal, _detail.enemyType.ToString ());
		} else
			ret = string.Format (strs, _detail.goal);
		return ret;
	}
	
	/// <summary>
	/// Wraps to repeatIndex after the last mission, then clamps into range; e.g. with 20 missions
	/// and repeatIndex 10, index 19 moves to 10, while a repeatIndex of 25 would be clamped to 19.
	/// </summary>
	public virtual void MoveNextMissionIndex ()
	{
		curMissionIndex++;
		if (curMissionIndex > missionList.Length - 1)
						curMissionIndex = repeatIndex;
		curMissionIndex = Mathf.Clamp (curMissionIndex, 0, missionList.Length - 1);
	}
	/// <summary>
	/// A NewCat mission is skipped when no cats remain, but only once, so a second NewCat in a row
	/// stays selected. The chosen mission is then marked not clear, so a mission reached again
	/// after wrapping must be completed again.
	/// </summary>
	public virtual void SetNextMission ()
	{
		MoveNextMissionIndex ();
		WeaponManager wm = WeaponManager.Instance ();
		if (missionList [curMissionIndex].type == EMissionType.NewCat) {
			//if all cats are out
			if (wm.GetCatRemain () == 0) {//tutorial may be cleared, and all other cats owned, skip the missions
				Debug.Log ("skip cat mission");
				MoveNextMissionIndex ();
			}
		}
		missionList [curMissionIndex].SetClear (false);
	}
	public virtual void ReportNewShip ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.NewShip) {
				SetProgress (detail, 1);
			}
		}
	
	}
	public virtual void ReportNewCat ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.NewCat) {
				SetProgress (detail, 1);
			}
		}
	}
	public virtual void ReportShipSkill (ShipSkillType _skill)
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail _detail = curMissionList[i];
			if (_detail.type == EMissionType.UseItem && _detail.shipSkill == _skill) {
				AddProgress (_detail, 1);
			}
		}
	}
	/// <summary>
	/// Progress is the lowest level among equipped cats, e.g. levels 3, 5 and 2 report 2. The loop
	/// counts the team's weapon slots but reads equipedWeapons, so that array needs at least as
	/// many entries; with no slots the value stays 99.
	/// </summary>
	public virtual void ReportCatsLevel ()
	{
		//find minimum level
		int minLevel = 99;
		
		CatTeam ct = GameManager.Instance ().GetCatTeam ();
		WeaponManager wm = WeaponManager.Instance ();
		
		for (int a = 0; a < ct.weapons.Length; a++) {
			if (wm.weapons [((int)wm.equipedWeapons [a])].GetLevel () < minLevel) {
				minLevel = wm.weapons [((int)wm.equipedWeapons [a])].GetLevel ();
			}
		}
		//find mission using this type of weapon
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.CatsLevel) {
				SetProgress (detail, minLevel);
			}
		}
	}
	
	public virtual void ReportGameoverContinue ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.GameoverContinue) {
				AddProgress (detail, 1);
			}
		}
	}
	
	public virtual void ReportShipLevel ()
	{		
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.ShipLevel) {
				SetProgress (detail, Database.Instance ().GetCurShip ().GetLevel ());
			}
		}
	}
	
	public virtual void ReportExchangeCat ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.ExchangeCat) {
				AddProgress (detail, 1);
			}
		}
	}
	
	/// <summary>
	/// A mission matches when its enemy type is All, equals the killed type, or is EnemyBossAll and
	/// the killed type's name contains EnemyBoss, and the weapon must match too. The branches are
	/// exclusive, so one kill adds at most 1 per mission.
	/// </summary>
	public virtual void ReportEnemyKilledWithWeapon (EnemyType _type, WeaponType _weapon)
	{
		//find mission using this type of enemy
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.KillEnemiesWithWeapon && detail.enemyType == EnemyType.All && _weapon == detail.weapon) {
				AddProgress (detail, 1);
			} else if (detail.type == EMissionType.KillEnemiesWithWeapon && detail.enemyType == _type && _weapon == detail.weapon) {
				AddProgress (detail, 1);
			} else if (detail.type == EMissionType.KillEnemiesWithWeapon && _type.ToString ().Contains ("EnemyBoss") && detail.enemyType == EnemyType.EnemyBossAll && _weapon == detail.weapon) {
				AddProgress (detail, 1);
			}
		}
	}
	/// <summary>
	/// Same enemy matching as ReportEnemyKilledWithWeapon, without the weapon check.
	/// </summary>
	public virtual void ReportEnemyFrozenKilled (EnemyType _type)
	{
		//find mission using this type of enemy
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.FrozenKillEnemies && detail.enemyType == EnemyType.All) {
				AddProgress (detail, 1);
			} else if (detail.type == EMissionType.FrozenKillEnemies && detail.enemyType == _type) {
				AddProgress (detail, 1);
			} else if (detail.type == EMissionType.FrozenKillEnemies && _type.ToString ().Contains ("EnemyBoss") && detail.enemyType == EnemyType.EnemyBossAll) {
				AddProgress (detail, 1);
			}
		}
	}
	/// <summary>
	/// Same enemy matching again, for plain KillEnemies missions.
	/// </summary>
	public virtual void ReportEnemyKilled (EnemyType _type)
	{
		//find mission using this type of enemy
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.KillEnemies && detail.enemyType == EnemyType.All) {
				AddProgress (detail, 1);
			} else if (detail.type == EMissionType.KillEnemies && detail.enemyType == _type) {
				AddProgress (detail, 1);
			} else if (detail.type == EMissionType.KillEnemies && _type.ToString ().Contains ("EnemyBoss") && detail.enemyType == EnemyType.EnemyBossAll) {
				AddProgress (detail, 1);
			}
		}
	}
	
	public virtual void ReportCoinsEarned (int _numCoins)
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.EarnCoins) {
				SetProgress (detail, _numCoins);
			}
		}
	}
	
	public virtual void ReportDistanceTravelled (float _distance)
	{
		// Distance is rounded up, so 149.2 counts as 150.
		int distance = Mathf.CeilToInt (_distance);
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.FlyDistance) {
				SetProgress (detail, distance);
			}
		}
	}
	
	public virtual void ReportDistanceTravelledNoShooting (float _distance)
	{
		int distance = Mathf.CeilToInt (_distance);
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.FlyDistanceNoShooting) {
				SetProgress (detail, distance);
			}
		}
	}
	public virtual void ReportDistanceTravelledNoRepairing (float _distance)
	{
		int distance = Mathf.CeilToInt (_distance);
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.FlyDistanceNoRepairing) {
				SetProgress (detail, distance);
			}
		}
	}
	
	/// <summary>
	/// One shot advances CannonFired missions and breaks NoCannonFired ones by pulling their
	/// progress below the goal.
	/// </summary>
	public virtual void ReportCannonFired ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.CannonFired) {
				AddProgress (detail, 1);
			}
			if (detail.type == EMissionType.NoCannonFired) {
				AddProgress (detail, -1);
			}
		}
		
	}
	/// <summary>
	/// CrashEnemies counts every collision, while SurviveShipHit counts only collisions with
	/// exactly its own enemy type, with no special handling for All or EnemyBossAll.
	/// </summary>
	public virtual void ReportEnemyCollision (EnemyType _enemyType)
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.CrashEnemies) {
				AddProgress (detail, 1);
			}
			if (detail.type == EMissionType.SurviveShipHit) {
				if (_enemyType == detail.enemyType)
					AddProgress (detail, 1);
			}
		}
	}
	public virtual void ReportFlyTime (float _time)
	{
		// Seconds are rounded up before being set as progress.
		int time =(int) Mathf.CeilToInt (_time);
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.FlyTime) {
				SetProgress (detail, time);
			}
		}
	}
	public virtual void ReportCatUsed ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.UseCats) {
				AddProgress (detail, 1);
			}
		}
	}
	public virtual void ReportCatDiscarded ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.DiscardCats) {
				AddProgress (detail, 1);
			}
		}
	}
	/// <summary>
	/// Combo reports set absolute values, so the mission clears once the reported value reaches the
	/// goal.
	/// </summary>
	public virtual void ReportComboChain (int _chainCount)
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.ComboChain) {
				SetProgress (detail, _chainCount);
			}
		}
	}
	public virtual void ReportTotalCombos (int _totalCombos)
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.TotalComboCount) {
				SetProgress (detail, _totalCombos);
			}
		}
	}
	public virtual void ReportFreezeEnemy (EnemyType _type)
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.FreezeEnemy) {
				if (detail.enemyType == EnemyType.All) {
					AddProgress (detail, 1);
				} else if (detail.enemyType == _type) {
					AddProgress (detail, 1);
				} else if (_type.ToString ().Contains ("EnemyBoss") && detail.enemyType == EnemyType.EnemyBossAll) {
					AddProgress (detail, 1);
				}
			}
		}
	}
	/// <summary>
	/// Progress is set to the goal directly, bypassing SetProgress, so the mission is not cleared
	/// yet; a violation lowers it, and the matching Check method clears it only if it still equals
	/// the goal. Call after LoadMission.
	/// </summary>
	public virtual void InitEnemyRun ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.AllKill) {
				detail.progress = detail.goal;
			}
		}
	}
	public virtual void InitNoCatDie ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.NoCatDie) {
				detail.progress = detail.goal;
			}
		}
	}
	public virtual void InitNoFireCanon ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.NoCannonFired) {
				detail.progress = detail.goal;
			}
		}
	}

	/// <summary>
	/// Each escaping enemy lowers AllKill progress by 1, floored at 0.
	/// </summary>
	public virtual void ReportEnemyRun ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.AllKill) {
				AddProgress (detail, -1);
			}
		}
	}

	/// <summary>
	/// Calls SetProgress with the goal only when no escape was reported, which runs ClearMission
	/// unless the tutorial is active or the mission is already cleared in this level.
	/// </summary>
	public virtual void CheckEnemyRun()
	{
		for(int i=0;i<curMissionList.Count;i++)
		{
			MissionDetail detail = curMissionList[i];
			if(detail.type==EMissionType.AllKill&&detail.progress==detail.goal)
			{
				SetProgress(detail,detail.goal);
			}
		}
	}
	public virtual void ReportFinishLevel()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.FinishLevel) {
				SetProgress (detail,detail.goal);
			}
		}
	}

	/// <summary>
	/// Same check as CheckEnemyRun for NoCannonFired missions; CheckCatDie below does the same for
	/// NoCatDie.
	/// </summary>
	public virtual void CheckNoFireCanon ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.NoCannonFired) {
				if(detail.progress==detail.goal)
				{
					SetProgress(detail,detail.goal);

				}
			}
		}

	}

	public virtual void CheckCatDie ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.NoCatDie) {
				if(detail.progress==detail.goal)
				{
					SetProgress(detail,detail.goal);
				}
			}
		}

	}
	/// <summary>
	/// Each cat death lowers NoCatDie progress, so CheckCatDie will not clear it.
	/// </summary>
	public virtual void ReportCatDie ()
	{
		for (int i = 0; i < curMissionList.Count; i++) {
			MissionDetail detail = curMissionList[i];
			if (detail.type == EMissionType.NoCatDie) {
				AddProgress (detail,-1);
			}
		}
	}

	/// <summary>
	/// Reads 4 random bytes as an Int32 and returns its absolute value in decimal; if those bytes
	/// form int.MinValue, Math.Abs throws OverflowException.
	/// </summary>
	public virtual string GetRandomID()
	{
		byte [] idbytes = new byte[4];
		System.Random random = new System.Random();
		random.NextBytes(idbytes);
		return System.Math.Abs(System.BitConverter.ToInt32(idbytes,0)).ToString();
	}
}
