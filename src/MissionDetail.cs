/*
 * Holds one mission's goal and progress, and the copy constructor gives a run its own
 * MissionDetail to change. The InLevel pair touches only the per-run flag, while IsClear and
 * SetClear go through MissionManager's permanent state. GetReward pays into Database from the
 * reward JSON.
 */
using UnityEngine;
using System.Collections;
using UniParseJSON;

/// <summary>
/// One mission goal. clear is the per-run flag; the permanent state is
/// MissionManager.missionStateHash[mid] (1 cleared, 0 not).
/// </summary>
[System.Serializable]
public class MissionDetail
{
	public string mid;
	public EMissionType type;
	public EnemyType enemyType;
	public WeaponType weapon;
	public ShipSkillType shipSkill;
	public int goal;
	public int progress;
	public int exp;
	public string reward;
	public bool clear;

	public MissionDetail() { }

	public MissionDetail(MissionDetail _detail)
	{
		mid = _detail.mid;
		type = _detail.type;
		enemyType = _detail.enemyType;
		weapon = _detail.weapon;
		shipSkill = _detail.shipSkill;
		goal = _detail.goal;
		progress = _detail.progress;
		exp = _detail.exp;
		reward = _detail.reward;
		clear = _detail.clear;
	}

	// set / check by level
	public virtual bool IsClearInLevel()
	{
		return clear;
	}

	public virtual void SetClearInLevel(bool _clear)
	{
		clear = _clear;
	}

	// set / check in manager
	public virtual bool IsClear()
	{
		// A null or empty mid never counts as cleared.
		if (string.IsNullOrEmpty(mid)) return false;

		MissionManager mm = MissionManager.Instance();
		if (!mm.missionStateHash.ContainsKey(mid)) return false;

		return System.Convert.ToDouble(mm.missionStateHash[mid]) == 1;
	}

	public virtual void SetClear(bool _clear)
	{
		// Assigning through the indexer adds the key when mid is not yet stored.
		if (_clear)
		{
			MissionManager.Instance().missionStateHash[mid] = 1;
			Debug.Log(string.Format("clear mission {0}", mid));
		}
		else
		{
			MissionManager.Instance().missionStateHash[mid] = 0;
		}
	}

	/// <summary>
	/// Pays every key of the reward JSON: coins, fish, cookies (stamina) and exp.
	/// </summary>
	public virtual void GetReward()
	{
		if (string.IsNullOrEmpty(reward)) return;

		// A reward that does not decode to a JSON object pays nothing.
		Hashtable hash = JSONHelper.JsonDecode(reward) as Hashtable;
		if (hash == null) return;

		Database db = Database.Instance();
		// Missing keys are skipped, so {"coins":50,"exp":10} adds only 50 coins and 10 exp.
		if (hash.ContainsKey("coins")) db.AddCoins(System.Convert.ToInt32(hash["coins"]));
		if (hash.ContainsKey("fish")) db.AddFish(System.Convert.ToInt32(hash["fish"]));
		if (hash.ContainsKey("cookies")) db.AddStamina(System.Convert.ToInt32(hash["cookies"]));
		if (hash.ContainsKey("exp")) db.AddLevelExp(System.Convert.ToInt32(hash["exp"]));
	}
}
