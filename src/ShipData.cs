using System;
using UnityEngine;

/// <summary>
/// A ship: its config (the ShipConfigData fields) and its state. levelupCost[i] and
/// levelupShip[i] are the cost and the gain of going from level i to i+1, so the max level is
/// levelupCost.Length.
/// </summary>
[System.Serializable]
public class ShipData
{
	[System.Serializable]
	public class CatAndSubShip
	{
		public WeaponType cat;
		public SubshipType subShip;
	}

	public int id;
	public string name;
	public int coins;
	public int fish;
	public int cats;
	public int slots;
	public float coldDown;
	public LevelupCost[] levelupCost;
	public LevelupShip[] levelupShip;
	public int requireLevel;
	public int levelHP;
	public int levelMaxHP;
	public int levelDamage;
	public int levelMaxDamage;
	public int levelCapacity;
	public int levelMaxCapacity;

	public GameObject prefab;
	public float speed;
	public CatTeam team;
	public ItemState itemState;
	public bool newGet;
	public int useTimes = 0;
	public int level;
	public CatAndSubShip[] catsAndSubShips;

	public virtual void LoadConfig(ShipConfigData _cfg)
	{
		name = _cfg.name;
		coins = _cfg.coins;
		fish = _cfg.fish;
		cats = _cfg.cats;
		slots = _cfg.slots;
		coldDown = _cfg.coldDown;
		levelupCost = _cfg.levelupCost;
		levelupShip = _cfg.levelupShip;
		requireLevel = _cfg.requireLevel;
		levelHP = _cfg.levelHP;
		levelMaxHP = _cfg.levelMaxHP;
		levelDamage = _cfg.levelDamage;
		levelMaxDamage = _cfg.levelMaxDamage;
		levelCapacity = _cfg.levelCapacity;
		levelMaxCapacity = _cfg.levelMaxCapacity;
	}

	public virtual void AddUseTimes()
	{
		useTimes++;
	}

	public virtual int GetLevel()
	{
		return level;
	}

	public virtual void SetLevel(int _level)
	{
		level = _level;
	}

	public virtual int GetMaxLevel()
	{
		return levelupCost.Length;
	}

	public virtual void Levelup()
	{
		int l = level + 1;
		if (l > GetMaxLevel()) l = GetMaxLevel();
		SetLevel(l);
	}

	public virtual void LevelupMax()
	{
		SetLevel(GetMaxLevel());
	}

	/// <summary>
	/// The cost of the next level; zero coins and zero fish at max level.
	/// </summary>
	public virtual LevelupCost GetLevelupCost()
	{
		return GetLevelupCost(GetLevel());
	}

	public virtual LevelupCost GetLevelupCost(int _level)
	{
		if (_level >= GetMaxLevel())
			return new LevelupCost();
		return levelupCost[_level];
	}

	/// <summary>
	/// The gain of the next level; nothing at max level.
	/// </summary>
	public virtual LevelupShip GetLevelupShip()
	{
		if (GetLevel() >= GetMaxLevel())
			return new LevelupShip();
		return levelupShip[GetLevel()];
	}

	/// <summary>
	/// Same rule as Weapon: how many level-ups in a row the player's coins and fish pay for.
	/// </summary>
	public virtual int GetAvailableLevelUpTimes()
	{
		int currentLevel = GetLevel();
		LevelupCost totalCost = new LevelupCost();

		if (currentLevel >= GetMaxLevel())
			return 0;

		for (int i = currentLevel; i < GetMaxLevel(); i++)
		{
			totalCost.coins += GetLevelupCost(i).coins;
			totalCost.fish += GetLevelupCost(i).fish;

			if (totalCost.coins > Database.Instance().player.GetCoins() || totalCost.fish > Database.Instance().player.GetFish())
				return i - currentLevel;
		}

		return GetMaxLevel() - currentLevel;
	}

	public virtual float GetHP()
	{
		return GetHPByLevel(GetLevel());
	}

	public virtual float GetHPByLevel(int _level)
	{
		float hp = levelHP;
		for (int i = 0; i < _level && i < levelupShip.Length; i++)
			hp += levelupShip[i].levelHP;
		return hp;
	}

	public virtual float GetDamageByLevel(int _level)
	{
		float damage = levelDamage;
		for (int i = 0; i < _level && i < levelupShip.Length; i++)
			damage += levelupShip[i].levelDamage;
		return damage;
	}

	public virtual int GetCapacity()
	{
		return levelCapacity;
	}

	/// <summary>
	/// Support ships of the type in catsAndSubShips.
	/// </summary>
	public virtual int GetTotalSubShipNum(SubshipType _type)
	{
		int n = 0;
		for (int i = 0; i < catsAndSubShips.Length; i++)
			if (catsAndSubShips[i].subShip == _type) n++;
		return n;
	}

	/// <summary>
	/// Support ships of the type whose cat is in the team, so they fly with it.
	/// </summary>
	public virtual int GetSubShipNum(SubshipType _type)
	{
		int n = 0;
		for (int i = 0; i < catsAndSubShips.Length; i++)
		{
			if (catsAndSubShips[i].subShip != _type) continue;
			for (int j = 0; j < team.weapons.Length; j++)
			{
				if (team.weapons[j] == catsAndSubShips[i].cat)
				{
					n++;
					break;
				}
			}
		}
		return n;
	}
}
