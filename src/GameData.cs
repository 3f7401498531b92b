/*
 * Root serializable save record that gathers player, cat, ship, ship skill, transaction, bonus and
 * daily reward data, with mission and daily mission state kept as strings.
 */
using System;

// serializable game data

[System.Serializable]
public class GameData
{
	public string key;
	public PlayerData playerData;
	public CatData[] cats;
	public ShipInfoData[] ships;
	public DailyRewardInfo dailyRewardData;
	
	public int curMissionIndex;
	public ShipSkillInfoData[] shipSkills;
	public TransactionRecord curTransaction;
	public TransactionRecord[] transactions;
	public UpdateBonusRecord[] updateBonus;
	
	public string deviceId;
	public string playerObjId;
	
	public string discountInfo;
	public bool registered;
	
	public int[] tutorials;
	public string missionState;
	
	public string dailyMissionState;
}
