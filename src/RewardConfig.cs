/*
 * Serializable data holders for reward, enemy, ship, shop and cat configuration, each pairing a
 * version with an array of entries. ShipConfig and CatConfig look entries up by id or weapon type.
 * ShipConfigData and ShopConfigData also have constructors that copy fields from ShipData and
 * ShopPack.
 */
using UnityEngine;

[System.Serializable]
public class RewardConfig
{
	public float version;
	public CReward[] configData;
}

[System.Serializable]
public class EnemyConfigData
{
	public EnemyType type;
	public float baseHP;
	public float baseDamage;
	public float baseSpeed;
	public float baseHitHurt;
	public float growHP;
	public float growDamage;
	public float growSpeed;
	public float growHitHurt;
	public int coins;
	public int score;
}

[System.Serializable]
public class EnemyConfig
{
	public float version;
	public EnemyConfigData[] config;
}

[System.Serializable]
public class ShipConfigData
{
	public int	id;		//id
	public string name;		//名称
	public int	coins;		//售价
	public int	fish;	//售价
	public int	cats;	//售价
	public int	slots;		//武器数量
	public float	coldDown;		//技能冷却时间
	public LevelupCost[] levelupCost;
	public LevelupShip[] levelupShip;
	public int requireLevel;
	public int levelHP;
	public int levelMaxHP;
	public int levelDamage;
	public int levelMaxDamage;
	public int levelCapacity;
	public int levelMaxCapacity;
	/// <summary>
	/// Declaring the copy constructor removes the implicit default one, so this empty constructor
	/// keeps parameterless construction available.
	/// </summary>
	public ShipConfigData(){}
	/// <summary>
	/// Copies each field one by one. The array fields are assigned by reference, so the new object
	/// and _shipData share the same levelupCost and levelupShip arrays.
	/// </summary>
	public ShipConfigData( ShipData _shipData ){
		id				= _shipData.id;
		name 			= _shipData.name;
		coins 			= _shipData.coins;
		fish 			= _shipData.fish;
		cats 			= _shipData.cats;
		slots 			= _shipData.slots;
		coldDown 		= _shipData.coldDown;
		levelupCost		=_shipData.levelupCost;
		levelupShip		=_shipData.levelupShip;
		requireLevel	=_shipData.requireLevel;
		levelHP			=_shipData.levelHP;
		levelMaxHP		=_shipData.levelMaxHP;
		levelDamage		=_shipData.levelDamage;
		levelMaxDamage	=_shipData.levelMaxDamage;
		levelCapacity	=_shipData.levelCapacity;
		levelMaxCapacity=_shipData.levelMaxCapacity;
	}
}

[System.Serializable]
public class ShipConfig
{
	public int version;
	public ShipConfigData[] configData;

	public virtual ShipConfigData GetShipConfigData( int _id ){
		// Linear scan returning the first entry with a matching id, or null when none matches, so
		// callers must check for null.
		for(int i=0;i<configData.Length;i++){
			if(configData[i].id == _id)return configData[i];
		}
		return null;
	}
}

[System.Serializable]
public class ShopConfigData
{
	public string product;
	public ShopIAPItem detail;
	public ShopConfigData (){}
	public ShopConfigData( ShopPack _shopPack ){
		product = _shopPack.product;
		detail = _shopPack.detail;
	}
}
[System.Serializable]
public class CatConfig
{
	public int version;
	public CatConfigData[] configData;
	public float itemRate;
	public int normalFish;
	public int advanceFish;
	public int feedCoins;

	/// <summary>
	/// Same first-match scan keyed on weapon type; returns null when no entry has that type.
	/// </summary>
	public virtual CatConfigData GetCatData( WeaponType _weaponType ){
		for(int i=0;i<configData.Length;i++){
			if(configData[i].type == _weaponType)return configData[i];
		}
		return null;
	}
}
