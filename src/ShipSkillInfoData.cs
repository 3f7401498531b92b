/*
 * Serializable snapshot of a ShipSkillData's level, item state and count, copied by the
 * one-argument constructor.
 */
using System;

[System.Serializable]
public class ShipSkillInfoData
{
	
	//member
	public int level = 0;
	public ItemState itemState;
	public int count;
	
	public ShipSkillInfoData (ShipSkillData _skill)
	{
		level = _skill.level;
		itemState = _skill.itemState;
		count = _skill.count;
	}
	
	public ShipSkillInfoData ()
	{
	}
}
