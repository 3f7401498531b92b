/*
 * UpdateText looks up the cat picked in CatsMenu in WeaponManager, so the weapon's current level
 * and next upgrade cost are shown each time the menu opens.
 */
using UnityEngine;

// Detail screen of the cat selected in CatsMenu: name, level, next upgrade cost and stats.
[System.Serializable]
public class CatDetailMenu : GameMenu
{
	public CatLevelupPanel levelupPanel;
	public CatDescription catDescription;
	public exSpriteFont textName;
	public exSpriteFont textLevel;
	public exSpriteFont textCoins;
	public exSpriteFont textFish;

	public override void ShowMenu()
	{
		base.ShowMenu();
		UpdateText();
	}

	public virtual void UpdateText()
	{
		WeaponManager wm = WeaponManager.Instance();
		WeaponType cat = MenuSystem.Instance().catsMenu.catMenuSlotList.selectedCat;
		Weapon weapon = wm.weapons[(int)cat];
		textName.text = Language.Get(weapon.name + "_Name", "Cats");
		catDescription.SetCat(cat);
		bool max = weapon.GetLevel() == wm.catMaxLevel;
		// The stored level is 0-based, so level 0 reads LV.1. At catMaxLevel the level reads
		// LV.MAX and both costs are blank.
		textLevel.text = max ? "LV.MAX" : string.Format("LV.{0}", weapon.GetLevel() + 1);
		textCoins.text = max ? string.Empty : weapon.GetLevelupCost().coins.ToString("n0");
		textFish.text = max ? string.Empty : weapon.GetLevelupCost().fish.ToString();
	}
}
