using UnityEngine;

// Shows a cat going up levelTimes levels; called before the level-up, so it reads the old level.
[System.Serializable]
public class CatLevelupPanel : BasePanel
{
	public exSpriteFont textName;
	public exSpriteFont textLevel;
	public CatDescription catDescription;

	public virtual void ShowCat(WeaponType _cat, int _levelTimes)
	{
		Weapon weapon = WeaponManager.Instance().weapons[(int)_cat];
		ShowMenu();
		textName.text = Language.Get(weapon.name + "_Name", "Cats");
		textLevel.text = string.Format("LV.{0} > LV.{1}", weapon.GetLevel() + 1, weapon.GetLevel() + 1 + _levelTimes);
		catDescription.SetCat(_cat, _levelTimes);
	}
}
