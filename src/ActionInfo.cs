using System;

/// <summary>
/// One autoplay move: drag the cat in weaponSlot onto equipSlot.
/// </summary>
public class ActionInfo
{
	public WeaponSlot weaponSlot;
	public EquipSlot equipSlot;

	public ActionInfo(WeaponSlot _weaponSlot, EquipSlot _equipSlot)
	{
		weaponSlot = _weaponSlot;
		equipSlot = _equipSlot;
	}
}
