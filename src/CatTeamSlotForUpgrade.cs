/*
 * Team slot whose Select hands GetWeapon's result to releaseFunc, skipping locked or dead slots.
 */
using UnityEngine;
using System;

[Serializable]
public class CatTeamSlotForUpgrade : CatTeamSlot
{
	public override void Select()
	{
		if(locked)
			return;
		if (!alive)
			return;
		
		if (releaseFunc != null)
			releaseFunc.Call(new object[] { GetWeapon() });
	}
	
	public virtual WeaponType GetWeapon()
	{
		return weapon;
	}
}
