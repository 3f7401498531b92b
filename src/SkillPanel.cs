using UnityEngine;

// The ship skill (item) picker of the ready menu; tapping a row picks it as player.item.
[System.Serializable]
public class SkillPanel : BasePanel
{
	public ItemList list;

	public override void ShowMenu()
	{
		base.ShowMenu();
		list.ShowList();
	}
}
