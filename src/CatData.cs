/*
 * Serializable snapshot of a Weapon's saved state: the Weapon constructor copies every field
 * except point and casts enum values to int.
 */
using System;

[System.Serializable]
public class CatData
{
	
	public int point;
	public int newGet;
	public int itemState;
	public int mood;
	public float moodPoint;
	public int level;
	public int useTimes;
	public CatData ()
	{
	}
	
	public CatData (Weapon _weapon)
	{
		
		newGet = _weapon.newGet;
		itemState = (int)_weapon.itemState;
		mood = (int)_weapon.mood;
		moodPoint = _weapon.moodPoint;
		level = _weapon.GetLevel ();
		useTimes = _weapon.useTimes;
	}
}
