using System;

/// <summary>
/// One autoplay arrangement: the cats on the equip slots and on the weapon slots, the moves that
/// lead there (actions of ActionInfo) and its score.
/// </summary>
public class PlanInfo
{
	public class EquipInfo
	{
		public EquipSlot slot;
		public Weapon weapon;
		public bool check;
		public bool replace;
	}

	public class WeaponInfo
	{
		public WeaponSlot slot;
		public Weapon weapon;
	}

	public UnityScript.Lang.Array actions;
	public EquipInfo[] equips;
	public WeaponInfo[] weapons;
	public float point;
	public int replace;

	public PlanInfo(int _equips, int _weapons)
	{
		actions = new UnityScript.Lang.Array();
		equips = new EquipInfo[_equips];
		for (int i = 0; i < _equips; i++)
			equips[i] = new EquipInfo();
		weapons = new WeaponInfo[_weapons];
		for (int i = 0; i < _weapons; i++)
			weapons[i] = new WeaponInfo();
	}

	/// <summary>
	/// Copies the elements, so later changes to _plan (backtracking) leave this copy alone.
	/// </summary>
	public PlanInfo(PlanInfo _plan) : this(_plan.equips.Length, _plan.weapons.Length)
	{
		for (int i = 0; i < _plan.actions.length; i++)
			actions.Add(_plan.actions[i]);
		for (int i = 0; i < equips.Length; i++)
		{
			equips[i].slot = _plan.equips[i].slot;
			equips[i].weapon = _plan.equips[i].weapon;
			equips[i].check = _plan.equips[i].check;
			equips[i].replace = _plan.equips[i].replace;
		}
		for (int i = 0; i < weapons.Length; i++)
		{
			weapons[i].slot = _plan.weapons[i].slot;
			weapons[i].weapon = _plan.weapons[i].weapon;
		}
		point = _plan.point;
		replace = _plan.replace;
	}
}
