/*
 * Serializable snapshot of a ShipData's state; the ShipData constructor copies every field except
 * skill, which keeps its default.
 */
using System;

[System.Serializable]
public class ShipInfoData
{
	public ItemState itemState;
	public int level;
	public CatTeam team;
	public ShipSkillType skill;
	public bool newGet;
	public int useTimes=0;
	public ShipInfoData (ShipData _ship)
	{
		itemState = _ship.itemState;
		level = _ship.GetLevel ();
		team = _ship.team;
		newGet = _ship.newGet;
		useTimes = _ship.useTimes;
	}
	
	public ShipInfoData ()
	{
	}
}
