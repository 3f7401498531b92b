using UnityEngine;

// First departure: open the ready panel, fill each empty team slot from the cat picker, press Play.
// GameManager.SlideToPlay finishes it.
[System.Serializable]
public class TutorialDeparture : TutorialFlow
{
	// ReadyPanel.ShowMenu calls this on every opening.
	public override void NextStage()
	{
		if(stage < 1)
			stage = 1;
	}

	public virtual void SelectCat()
	{
		stage = 2;
	}

	public virtual void SelectCatTeam()
	{
		stage = 3;
	}

	public override void ShowMenu()
	{
		MenuSystem ui = MenuSystem.Instance();
		ReadyPanel panel = ui.readyPanel;
		if(!panel.gameObject.activeInHierarchy)
		{
			Point(ui.curMenu == ui.readyMenu ? ui.readyMenu.readyBtn.gameObject : null, "TutorialDeparture_1");
		}
		else if(panel.catSelectBar.backArea.gameObject.activeInHierarchy)
		{
			Point(panel.catSelectBar.selectSlots.Count > 0 ? panel.catSelectBar.selectSlots[0].gameObject : null, "TutorialDeparture_3");
		}
		else
		{
			CatTeamSlot[] slots = panel.catTeamBar.teamSlots;
			for(int i = 0; i < slots.Length; i++)
			{
				if(slots[i].weapon == WeaponType.None && !slots[i].locked)
				{
					Point(slots[i].gameObject, "TutorialDeparture_2");
					return;
				}
			}
			Point(panel.playBtn.gameObject, "TutorialDeparture_4");
		}
	}
}
