/*
 * Each Show method opens the panel and fills the icon and name from the prize; only the skill
 * prize shows a count.
 */
using UnityEngine;

// The cat slot's prize: a new cat, or +2 uses of a ship skill.
[System.Serializable]
public class SlotPanel : BasePanel
{
	public exSprite icon;
	public exSpriteFont textName;
	public exSpriteFont textCount;

	public virtual void ShowNewCat(WeaponType _cat)
	{
		Weapon weapon = WeaponManager.Instance().weapons[(int)_cat];
		weapon.newGet = 1;
		ShowMenu();
		exSprite avatar = weapon.GetAvatar();
		icon.SetSprite(avatar.atlas, avatar.index, true);
		textName.text = Language.Get(weapon.name + "_Name", "Cats");
		// A cat prize has no count, so text left by an earlier skill prize is cleared.
		textCount.text = string.Empty;
	}

	public virtual void ShowNewItem(ShipSkillType _skill)
	{
		ShipSkill skill = Database.Instance().shipSkills[(int)_skill].skillObj.GetComponent(typeof(ShipSkill)) as ShipSkill;
		ShowMenu();
		icon.SetSprite(skill.icon.atlas, skill.icon.index, true);
		textName.text = Language.Get(_skill.ToString(), "Menu");
		textCount.text = "x2";
	}
}
