using UnityEngine;

// Shows the ship skill picked for the next run (player.item) and its uses left.
[System.Serializable]
public class ShipSkillSelectSlot : MonoBehaviour
{
	public exSprite icon;
	public exSpriteFont tCount;

	public virtual void UpdateSlot()
	{
		Database db = Database.Instance();
		if(db.player.item == ShipSkillType.None)
		{
			icon.gameObject.SetActive(false);
			tCount.text = string.Empty;
			return;
		}
		ShipSkillData data = db.shipSkills[(int)db.player.item];
		ShipSkill skill = data.skillObj.GetComponent(typeof(ShipSkill)) as ShipSkill;
		icon.gameObject.SetActive(true);
		icon.SetSprite(skill.icon.atlas, skill.icon.index, true);
		tCount.text = string.Format("x{0}", data.count);
	}
}
