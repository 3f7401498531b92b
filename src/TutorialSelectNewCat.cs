using UnityEngine;

// After a new cat is won: open a team slot's cat picker and pick the new cat. Picking any cat
// finishes it (CatSelectSlot.Select).
[System.Serializable]
public class TutorialSelectNewCat : TutorialFlow
{
	public virtual void SelectCat()
	{
		stage = 1;
	}

	public override void ShowMenu()
	{
		MenuSystem ui = MenuSystem.Instance();
		ReadyPanel panel = ui.readyPanel;
		if(!panel.gameObject.activeInHierarchy)
		{
			Point(ui.curMenu == ui.readyMenu ? ui.readyMenu.readyBtn.gameObject : null, "TutorialSelectNewCat_1");
		}
		else if(panel.catSelectBar.backArea.gameObject.activeInHierarchy)
		{
			CatSelectSlot target = null;
			foreach(CatSelectSlot slot in panel.catSelectBar.selectSlots)
			{
				if(target == null || WeaponManager.Instance().weapons[(int)slot.weapon].newGet == 1)
					target = slot;
			}
			Point(target != null ? target.gameObject : null, "TutorialSelectNewCat_3");
		}
		else
		{
			CatTeamSlot[] slots = panel.catTeamBar.teamSlots;
			for(int i = 0; i < slots.Length; i++)
			{
				if(!slots[i].locked)
				{
					Point(slots[i].gameObject, "TutorialSelectNewCat_2");
					return;
				}
			}
			Point(null, null);
		}
	}
}
