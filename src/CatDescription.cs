/*
 * Fills a cat's info panel for a given WeaponType. The three-argument SetCat rebuilds the property
 * group from the stat components on the weapon's prefab, then sets the name, level and star
 * widgets. Both shorter SetCat overloads forward to it, so every call takes the same path. Level
 * data comes from the shared WeaponManager.Instance() weapon list, indexed by the enum's integer
 * value, and _deltaLevel lets callers show a level offset from the stored one. The property group
 * is cleared at the start of each call, so a repeated call replaces the rows rather than adding to
 * them.
 */
using Boo.Lang.Runtime;

using System;
using UnityEngine;

[Serializable]
public class CatDescription : MonoBehaviour {
	/// <summary>
	/// Its rows are rebuilt from nothing on every SetCat call.
	/// </summary>
	public PropertyGroup propertyGroup;
	/// <summary>
	/// The level and name text fields are null-checked before use, so either may be left
	/// unassigned.
	/// </summary>
	public exSpriteFont textName;
	public exSpriteFont textLevel;
	public exSpriteFont textSpeed;
	public exSpriteFont textLabel;

	/// <summary>
	/// Optional: when null, UpdateText skips the star display.
	/// </summary>
	public UICount starNum;

	/// <summary>
	/// Shows the weapon at its stored level, with no offset and the upgrade flag off.
	/// </summary>
	public virtual void SetCat(WeaponType _weapon)
	{
		// Passes a zero offset and a false flag, so the stored level is shown unchanged.
		SetCat(_weapon, 0, false);
	}

	public virtual void SetCat(WeaponType _weapon, int _deltaLevel)
	{
		// Passes false for the upgrade flag.
		SetCat(_weapon, _deltaLevel, false);
	}

	/// <summary>
	/// _deltaLevel is added to the stored level before display; _isUpgradeDtail is handed on only
	/// to the property rows.
	/// </summary>
	public virtual void SetCat(WeaponType _weapon, int _deltaLevel, bool _isUpgradeDtail)
	{
		// The property rows are built first. Each step reads WeaponManager on its own, so no data
		// passes between the steps.
		UpdatePropertyGroup(_weapon, _deltaLevel, _isUpgradeDtail);
		UpdateSpeed(_weapon);
		UpdateLabel(_weapon, _deltaLevel);
		UpdateText(_weapon, _deltaLevel);
	}
	//------------------- begin : private functions -------------------//
	private void UpdatePropertyGroup(WeaponType _weapon, int _deltaLevel, bool _isUpgradeFlag)
	{
		// Removes the previous weapon's rows. If _weapon matches none of the branches below, the
		// group stays empty.
		propertyGroup.Clear();
		WeaponManager man = WeaponManager.Instance();
		GameObject goCat = null;
			// The stat components are read from the weapon's prefab, not from a live instance in
			// the scene.
			goCat = man.weapons[(int)_weapon].prefab;

		// Damage/DPS/Inrease || 0 ~ 9 Level

		int curLvl = Mathf.Clamp(man.weapons[(int)_weapon].GetLevel() + _deltaLevel, 0, 9);
		// Both the current and next levels are offset by _deltaLevel and clamped to 0..9. For
		// example, a stored level of 8 with a delta of 2 gives 10, which clamps to 9.
		int nextLvl = Mathf.Clamp(man.weapons[(int)_weapon].GetNextLevel() + _deltaLevel, 0, 9);
		// The max level is not offset by the delta; it is only clamped to the same 0..9 range.
		int maxLvl = Mathf.Clamp(man.weapons[(int)_weapon].GetMaxLevel(), 0, 9);
		string powerName = man.weapons[(int)_weapon].name;
		// Each stat kind passes its own constant as the fifth argument of AddValueBlock: damage,
		// speed, damage rate and heal rate each have one.
		float gui_damage_frist_point_x = 280;
		float gui_speed_frist_point_x = 33.33f;
		
		float gui_dps_frist_point_x = 145;
		float gui_heal_frist_point_x = 140;
		
		// Each branch adds a first row for the main stat, a second row for speed, and a third text
		// row for the power. The power text is looked up in the "Cats" table under the weapon name
		// joined with "_Power".
		if (_weapon == WeaponType.BarrageLauncher)
		{
			BarrageLauncherController weapon = goCat.GetComponent<BarrageLauncherController>() as BarrageLauncherController;
			
			propertyGroup.AddValueBlock(Language.Get("DAMAGE", "Cats"),			weapon.GetDamage(curLvl), weapon.GetDamage(nextLvl), weapon.GetDamage(maxLvl), gui_damage_frist_point_x ,_isUpgradeFlag);
			// Speed does not depend on level, so only one value is shown, scaled by 10.
			propertyGroup.AddValueBlock(Language.Get("SPEED", "Cats"),			weapon.GetSpeed() * 10, gui_speed_frist_point_x);
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			Language.Get(RuntimeServices.op_Addition(powerName,"_Power"), "Cats"));
		}
		else if (_weapon == WeaponType.BeamGun)
		{
			BeamGunController weapon = goCat.GetComponent<BeamGunController>() as BeamGunController;
			
			propertyGroup.AddValueBlock(Language.Get("DAMAGE", "Cats"),			weapon.GetDamage(curLvl), weapon.GetDamage(nextLvl), weapon.GetDamage(maxLvl), gui_damage_frist_point_x ,_isUpgradeFlag);
			propertyGroup.AddValueBlock(Language.Get("SPEED", "Cats"),			weapon.GetSpeed() * 10, gui_speed_frist_point_x);
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"));
		}
		else if (_weapon == WeaponType.Funnel)
		{
			FunnelController weapon = goCat.GetComponent<FunnelController>() as FunnelController;
			
			propertyGroup.AddValueBlock(Language.Get("DAMAGE", "Cats"),			weapon.GetDamage(curLvl), weapon.GetDamage(nextLvl), weapon.GetDamage(maxLvl), gui_damage_frist_point_x ,_isUpgradeFlag);
			// Weapons with no speed stat show the localized "NONE" text from the "Menu" table
			// instead of a value.
			propertyGroup.AddTextBlock (Language.Get("SPEED", "Cats"),			Language.Get("NONE", "Menu"));
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"));
		}
		else if (_weapon == WeaponType.MachineGun)
		{
			MachineGunController weapon = goCat.GetComponent<MachineGunController>() as MachineGunController;
			
			propertyGroup.AddValueBlock(Language.Get("DAMAGE", "Cats"),			weapon.GetDamage(curLvl), weapon.GetDamage(nextLvl), weapon.GetDamage(maxLvl), gui_damage_frist_point_x ,_isUpgradeFlag);
			propertyGroup.AddValueBlock(Language.Get("SPEED", "Cats"),			weapon.GetSpeed() * 10, gui_speed_frist_point_x);
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"));
		}
		else if (_weapon == WeaponType.MissleLauncher)
		{
			MissleLauncherController weapon = goCat.GetComponent<MissleLauncherController>() as MissleLauncherController;
			
			propertyGroup.AddValueBlock(Language.Get("DAMAGE", "Cats"),			weapon.GetDamage(curLvl), weapon.GetDamage(nextLvl), weapon.GetDamage(maxLvl), gui_damage_frist_point_x ,_isUpgradeFlag);
			propertyGroup.AddValueBlock(Language.Get("SPEED", "Cats"),			weapon.GetSpeed() * 10, gui_speed_frist_point_x);
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"));
		}
		else if (_weapon == WeaponType.RepairRobot)
		{
			RepairRobotController weapon = goCat.GetComponent<RepairRobotController>() as RepairRobotController;
			
			// Repair weapons use heal-per-second values at the three levels in place of damage.
			propertyGroup.AddValueBlock(Language.Get("HEALRATE", "Cats"),		weapon.GetHPS(curLvl), weapon.GetHPS(nextLvl), weapon.GetHPS(maxLvl), gui_heal_frist_point_x ,_isUpgradeFlag);
			propertyGroup.AddTextBlock (Language.Get("SPEED", "Cats"),			Language.Get("NONE", "Menu"));
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"));
		}
		else if (_weapon == WeaponType.FrozenGun)
		{
			FrozenGunController weapon = goCat.GetComponent<FrozenGunController>() as FrozenGunController;
			
			propertyGroup.AddValueBlock(Language.Get("DAMAGE", "Cats"),			weapon.GetDamage(curLvl), weapon.GetDamage(nextLvl), weapon.GetDamage(maxLvl), gui_damage_frist_point_x ,_isUpgradeFlag);			
			propertyGroup.AddValueBlock(Language.Get("SPEED", "Cats"),			weapon.GetSpeed() * 10, gui_speed_frist_point_x);
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"));
		}
		else if (_weapon == WeaponType.LaserGun)
		{
			LaserGunController weapon = goCat.GetComponent<LaserGunController>() as LaserGunController;
			
			// Beam-type weapons show damage per second rather than damage per hit.
			propertyGroup.AddValueBlock(Language.Get("DAMAGERATE", "Cats"),		weapon.GetDPS(curLvl), weapon.GetDPS(nextLvl), weapon.GetDPS(maxLvl), gui_dps_frist_point_x ,_isUpgradeFlag);
			propertyGroup.AddTextBlock (Language.Get("SPEED", "Cats"),			Language.Get("NONE", "Menu"));
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"));
		}
		else if (_weapon == WeaponType.FireGun)
		{
			FireGunController weapon = goCat.GetComponent<FireGunController>() as FireGunController;
			
			propertyGroup.AddValueBlock(Language.Get("DAMAGERATE", "Cats"),		weapon.GetDPS(curLvl), weapon.GetDPS(nextLvl), weapon.GetDPS(maxLvl), gui_dps_frist_point_x ,_isUpgradeFlag);		
			propertyGroup.AddTextBlock (Language.Get("SPEED", "Cats"),			Language.Get("NONE", "Menu"));
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"));
		}
		else if (_weapon == WeaponType.Nurse)
		{
			NurseCat weapon = goCat.GetComponent<NurseCat>() as NurseCat;
			
			// The fifth argument is the bars' full scale: this heal (an amount, not a rate) is scaled
			// by its own max-level value, so its max bar is full.
			propertyGroup.AddValueBlock(Language.Get("HEAL", "Cats"),			weapon.GetHeal(curLvl), weapon.GetHeal(nextLvl), weapon.GetHeal(maxLvl), weapon.GetHeal(maxLvl) ,_isUpgradeFlag);
			propertyGroup.AddValueBlock(Language.Get("SPEED", "Cats"),			weapon.GetSpeed() * 10, gui_speed_frist_point_x);
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"));			
		}
		else if (_weapon == WeaponType.Robot)
		{
			RobotController weapon = goCat.GetComponent<RobotController>() as RobotController;
			
			propertyGroup.AddValueBlock(Language.Get("DAMAGE", "Cats"),			weapon.GetDamage(curLvl), weapon.GetDamage(nextLvl), weapon.GetDamage(maxLvl), gui_damage_frist_point_x ,_isUpgradeFlag);
			propertyGroup.AddValueBlock(Language.Get("SPEED", "Cats"),			weapon.GetSpeed() * 10, gui_speed_frist_point_x);
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"));
		}
		else if (_weapon == WeaponType.Dragonball)
		{
			DragonBallController weapon = goCat.GetComponent<DragonBallController>() as DragonBallController;
			
			propertyGroup.AddValueBlock(Language.Get("DAMAGE", "Cats"),			weapon.GetDamage(curLvl), weapon.GetDamage(nextLvl), weapon.GetDamage(maxLvl), gui_damage_frist_point_x ,_isUpgradeFlag);		
			propertyGroup.AddValueBlock(Language.Get("SPEED", "Cats"),			weapon.GetSpeed() * 10, gui_speed_frist_point_x);
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"));
		}
		else if (_weapon == WeaponType.RepairCat)
		{
			RepairCatController weapon = goCat.GetComponent<RepairCatController>() as RepairCatController;
			
			propertyGroup.AddValueBlock(Language.Get("HEALRATE", "Cats"),		weapon.GetHPS(curLvl), weapon.GetHPS(nextLvl), weapon.GetHPS(maxLvl), gui_heal_frist_point_x ,_isUpgradeFlag);
			propertyGroup.AddTextBlock (Language.Get("SPEED", "Cats"),			Language.Get("NONE", "Menu"));
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"));
		}
		else if (_weapon == WeaponType.RichCat)
		{
			RichCatController weapon = goCat.GetComponent<RichCatController>() as RichCatController;
			
			propertyGroup.AddValueBlock(Language.Get("DAMAGE", "Cats"),			weapon.GetDamage(curLvl), weapon.GetDamage(nextLvl), weapon.GetDamage(maxLvl), gui_damage_frist_point_x ,_isUpgradeFlag);
			propertyGroup.AddValueBlock(Language.Get("SPEED", "Cats"),			weapon.GetSpeed() * 10, gui_speed_frist_point_x);
			// The level bands set the number placed into the power text: levels 0–2 give 2, 3–6
			// give 6 and 7–9 give 15. Because curLvl is clamped to 0..9, one band always matches,
			// so month never stays 0.
			int month = 0;
			if (curLvl >= 0 && curLvl < 3)			month = 2;
			else if (curLvl >= 3 && curLvl < 7)		month = 6;
			else if (curLvl >= 7 && curLvl < 10)	month = 15;			
			
			// The localized power text is used as a format string, with month filling its {0}
			// slot.
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			string.Format(Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"), month));
		}
		else if (_weapon == WeaponType.PandaCat)
		{
			PandaController weapon = goCat.GetComponent<PandaController>() as PandaController;
			
			propertyGroup.AddValueBlock(Language.Get("DAMAGE", "Cats"),			weapon.GetDamage(curLvl), weapon.GetDamage(nextLvl), weapon.GetDamage(maxLvl), gui_damage_frist_point_x ,_isUpgradeFlag);
			propertyGroup.AddTextBlock (Language.Get("SPEED", "Cats"),			Language.Get("NONE", "Menu"));
			
			// This works the same way as the RichCat bands: levels 0–2 give 1, 3–6 give 2 and 7–9
			// give 3.
			int boost = 0;
			if (curLvl >= 0 && curLvl < 3)			boost = 1;
			else if (curLvl >= 3 && curLvl < 7)		boost = 2;
			else if (curLvl >= 7 && curLvl < 10)	boost = 3;
			// The boost value fills the {0} slot of the localized power format string.
			propertyGroup.AddTextBlock (Language.Get("POWER", "Cats"),			string.Format(Language.Get(RuntimeServices.op_Addition(powerName, "_Power"), "Cats"), boost));
		}
	}

	private void UpdateSpeed(WeaponType _weapon)
	{
	}
	
	private void UpdateLabel(WeaponType _weapon, int _deltaLevel)
	{
	}
	
	/// <summary>
	/// Sets the level label, the localized name and the star count from a single offset level.
	/// </summary>
	private void UpdateText(WeaponType _weapon, int _deltaLevel)
	{
		WeaponManager man = WeaponManager.Instance();
		// Unlike UpdatePropertyGroup, this level is not clamped, so a large delta can go past
		// catMaxLevel and a negative one can go below 0.
		int curLvl = man.weapons[(int)_weapon].GetLevel() + _deltaLevel;

		// The else belongs to the inner if. A level at or above catMaxLevel shows "LV.MAX";
		// otherwise the zero-based level is shown plus one, so a level of 0 shows "LV.1".
		if (textLevel != null)
			if (curLvl >= man.catMaxLevel)	textLevel.text = "LV.MAX";
		else		textLevel.text = string.Format("LV.{0}", curLvl + 1);

		// The name is looked up in the "Cats" table under the weapon name joined with "_Name".
		if (textName != null)		textName.text = Language.Get(RuntimeServices.op_Addition(man.weapons[(int)_weapon].name, "_Name"), "Cats");
		
		if (starNum != null)
		{
			// The thresholds use integer division. For example, with catMaxLevel 9, half is 4:
			// levels 0–3 show 1 star, levels 4–8 show 2 stars, and level 9 or above shows 3.
			if (curLvl < man.catMaxLevel / 2)		starNum.ShowGameObejct(1);
			else if (curLvl >= man.catMaxLevel)	starNum.ShowGameObejct(3);
			else starNum.ShowGameObejct(2);
		}
	}
}
