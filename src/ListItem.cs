/*
 * Each row redraws itself from Database. A tap that is not the end of a list scroll stores the
 * row's skill as the player's pick, saves, and refreshes every row and the ready panel's skill
 * slot.
 */
using UnityEngine;

// A row of ItemList: one ship skill with its uses left; the selected row is expanded, and tapping
// a row picks that skill for the next run.
[System.Serializable]
public class ListItem : MonoBehaviour
{
	public ShipSkillType skill;
	public ItemList list;
	public CustomButton btn;
	public exSprite icon;
	public exSpriteFont tName;
	public exSpriteFont tCount;
	public GameObject lockObj;
	public GameObject selectedObj;
	public GameObject detail;

	public virtual void Start()
	{
		btn.releaseFunc = new CallableAction(Pick);
	}

	public virtual void UpdateState()
	{
		Database db = Database.Instance();
		ShipSkillData data = db.shipSkills[(int)skill];
		ShipSkill shipSkill = data.skillObj.GetComponent(typeof(ShipSkill)) as ShipSkill;
		icon.SetSprite(shipSkill.icon.atlas, shipSkill.icon.index, true);
		tName.text = Language.Get(skill.ToString(), "Menu");
		tCount.text = string.Format("x{0}", data.count);
		// The lock shows only when the skill is not bought and has no uses left: bought with count
		// 0 stays unlocked, and unbought with count 2 does too.
		lockObj.SetActive(data.itemState != ItemState.Bought && data.count == 0);
		selectedObj.SetActive(db.player.item == skill);
	}

	public virtual void Shrink(bool _immediate)
	{
		detail.SetActive(false);
	}

	public virtual void Select()
	{
		list.Select(this);
		detail.SetActive(true);
		list.UpdateLayout(false);
	}

	public virtual void Pick()
	{
		// A tap that ends a scroll drag of the list is ignored.
		if(list.IsMoved())
			return;
		Select();
		Database.Instance().player.item = skill;
		Database.Instance().Save();
		// Every row is redrawn so that the previously picked row drops its selected mark.
		for(int i = 0; i < list.items.Count; i++)
			list.items[i].UpdateState();
		MenuSystem.Instance().readyPanel.skillSlot.UpdateSlot();
	}
}
