using System;

/// <summary>
/// The cats a ship departs with, one per slot; WeaponType.None is an empty slot.
/// </summary>
[System.Serializable]
public class CatTeam
{
	public WeaponType[] weapons;

	public CatTeam()
	{
	}
}
