/*
 * Holds per-cat configuration and runtime state. levelup is indexed by level, so level n's cost,
 * dps and evolve flag sit at levelup[n], and the max level is Length - 1. Weapon stores its level
 * as a string, which SetLevel writes and GetLevel parses on each call. CatConfigData copies type,
 * levelup and weight out of a Weapon, and LoadConfig copies levelup and weight back. Mood is
 * derived from moodPoint using thresholds at 0.25 and 0.75.
 */
using System;
using UnityEngine;

[Serializable]
public class CatLevelup
{
	public float dps;
	public LevelupCost levelupCost;
	public bool evolve;
}

[Serializable]
public class CatConfigData
{
	public WeaponType type;
	public CatLevelup[] levelup;
	public int weight;


	public CatConfigData()
	{}

	/// <summary>
	/// Shares the same levelup array reference rather than copying its entries.
	/// </summary>
	public CatConfigData(Weapon _weapon)
	{
		this.type = _weapon.type;
		this.levelup = _weapon.levelup;
		this.weight = _weapon.weight;
	}
}

[Serializable]
public class Weapon
{
	public string name;
    public int index;
	public GameObject prefab;

	public WeaponType type;
	public ItemState itemState;
	public string level;
	public int newGet;
	public int mood;//mood state 0 happy 1 normal 2 sad
	public float moodPoint;

	public CatLevelup[] levelup;
	public CatFood favourite;
	public int weight;

	public int useTimes = 0;
	public GameObject[] costume;

	public virtual void AddUseTimes()
	{
		useTimes ++;
	}

	public virtual void ResetRank()
	{

	}

	public virtual void SwtichCostume(int _costumeIndex)
	{
		prefab = costume[_costumeIndex];
	}

	public virtual void LoadConfig(CatConfigData _cfg)
	{
		this.levelup = _cfg.levelup;
		this.weight = _cfg.weight;
	}


	public virtual LevelupCost GetLevelupCost()
	{
		return levelup[this.GetLevel()].levelupCost;
	}

	public virtual LevelupCost GetLevelupCost(int _level)
	{
		LevelupCost cost;
		// At or past the max level there is no further step, so a zero cost is returned instead of
		// indexing past the table.
		if(_level >= this.GetMaxLevel())
		{
			cost = new LevelupCost();
			cost.coins = 0;
			cost.fish = 0;
			return cost;
		}
		else
			return levelup[ _level ].levelupCost;
	}

	/// <summary>
	/// Sums the costs level by level from the current one and returns how many consecutive levelups
	/// the player's coins and fish both cover. Example: at level 2 with 250 coins and costs of 100
	/// at level 2 and 200 at level 3, the total becomes 300 at i=3, which exceeds 250, so the
	/// result is 3-2=1.
	/// </summary>
	public virtual int GetAvailableLevelUpTimes()
	{
		int currentLevel = this.GetLevel();
		LevelupCost totalCost = new LevelupCost();
		totalCost.coins = 0;
		totalCost.fish = 0;

		if(currentLevel >= this.GetMaxLevel())
			return 0;

		for (int i = currentLevel; i < this.GetMaxLevel(); i++) {
				
			// 存储消耗液体鱼的数量
			totalCost.coins += this.GetLevelupCost( i ).coins;
			totalCost.fish += this.GetLevelupCost( i ).fish;

			if (totalCost.coins > Database.Instance().player.GetCoins() || totalCost.fish > Database.Instance().player.GetFish()) {
				
					// 如果金币不够了，就返回

				Debug.Log("i - GetLevel" + this.GetLevel());

				return i - this.GetLevel();

			}
			
		}

		return this.GetMaxLevel() - this.GetLevel();

	}

	public virtual bool GetEvolve()
	{
		return levelup[ this.GetLevel() ].evolve;
	}

	//行为控制
	public virtual void Levelup()
	{		
		int level = int.Parse( this.level );
		level ++;

		// Capped by the manager's catMaxLevel, not by the length of levelup.
		if( level > WeaponManager.Instance().catMaxLevel ) level = WeaponManager.Instance().catMaxLevel;
		
		this.SetLevel( level );
	}

	public virtual void LevelupMax()
	{
		this.SetLevel( WeaponManager.Instance().catMaxLevel );
	}

	//设置等级
	public virtual void SetLevel( int _level )
	{
		this.level = _level.ToString();
	}

	public virtual int GetLevel()
	{
		return int.Parse( this.level );
	}

	//下一个等级
	public virtual int GetNextLevel()
	{
		int level = GetLevel() + 1;
		// Clamped so that at the max level it returns the max level itself.
		level = Mathf.Clamp(level, 0, levelup.Length - 1);
		return level;
	}

	//最大等级
	public virtual int GetMaxLevel()
	{
		return levelup.Length - 1;
	}

	//获取头像
	public virtual exSprite GetAvatar()
	{
		CatController cat = prefab.GetComponent( typeof(CatController) ) as CatController;
		
		return cat.avatar;
	}
	
	//获取预览图
	public virtual GameObject GetPreview()
	{
		
		CatController cat = prefab.GetComponent( typeof(CatController) ) as CatController;

		return cat.preview;
	}

	public virtual GameObject GetAttakPreview()
	{
		
		CatController cat = prefab.GetComponent( typeof(CatController) ) as CatController;
		
		return cat.attackPreview;
	}

	// provide for debug.
	public virtual void SetMoodPoint(float _moodPoint){
		moodPoint = _moodPoint;
		
		// Only the upper end is clamped. With the mapping in mood's field note, 0.1 gives 2 (sad),
		// 0.5 gives 0 (happy) and 0.8 gives 1 (normal).
		if(moodPoint > 1)
			moodPoint = 1;
		
		if (moodPoint < 0.25f) {
			mood = 2;
		} else if (moodPoint < 0.75f) {
			mood = 0;
		} else {
			mood = 1;
		}
	}
	
	public virtual void AddMoodPoint(float _moodPoint){
		moodPoint += _moodPoint;
		
		if(moodPoint > 1)
			moodPoint = 1;
		
		if (moodPoint < 0.25f) {
			mood = 2;
		} else if (moodPoint < 0.75f) {
			mood = 0;
		} else {
			mood = 1;
		}
	}

	/// <summary>
	/// Recomputes the mood from moodPoint with the same thresholds, without storing it.
	/// </summary>
	public virtual int GetMood(){
		int mood;
		
		if (moodPoint < 0.25f) {
			mood = 2;
		} else if (moodPoint < 0.75f) {
			mood = 0;
		} else {
			mood = 1;
		}
		return mood;
	}
}
