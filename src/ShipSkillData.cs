using System;
using UnityEngine;

/// <summary>
/// One ship item (Database.shipSkills, indexed by ShipSkillType). count is the uses left; 0
/// disables the item.
/// </summary>
[System.Serializable]
public class ShipSkillData
{
	public ShipSkillType type;
	public int level;
	public ItemState itemState;
	public int count;
	public GameObject skillObj;
}
