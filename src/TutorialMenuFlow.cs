using UnityEngine;

// The menu tutorials that teach one action (UpgradeCat, SlotCat, UpgradeShip, FeedCat): the finger
// leads from the ready menu to the action's button. The action calls NextStage; the flow ends on
// the next ShowMenu (next frame), since callers may still use curTutorial right after NextStage.
[System.Serializable]
public class TutorialMenuFlow : TutorialFlow
{
	public override void ShowMenu()
	{
		if(stage > 0)
		{
			Done();
			return;
		}
		MenuSystem ui = MenuSystem.Instance();
		TutorialManager tm = TutorialManager.Instance();
		bool onReady = ui.curMenu == ui.readyMenu;
		bool onCats = ui.curMenu == ui.catsMenu;
		switch((TutorialStage)System.Array.IndexOf(tm.flows, this))
		{
		case TutorialStage.UpgradeCat:
			if(ui.catsMenu.catUpgradeMenu.gameObject.activeInHierarchy)
				Point(ui.catsMenu.catUpgradeMenu.upgradeBtn.gameObject, "TutorialUpgradeCat_2");
			else if(onCats)
				Point(ui.catsMenu.upgradeBtn.gameObject, "TutorialUpgradeCat_2");
			else
				Point(onReady ? ui.readyMenu.catsBtn.gameObject : null, "TutorialUpgradeCat_1");
			break;
		case TutorialStage.FeedCat:
			if(onCats)
				Point(ui.catsMenu.feedBtn.gameObject, "TutorialFeedCat_2");
			else
				Point(onReady ? ui.readyMenu.catsBtn.gameObject : null, "TutorialFeedCat_1");
			break;
		case TutorialStage.SlotCat:
			if(ui.curMenu == ui.catSlotMenu)
				Point(ui.catSlotMenu.advanceSlotBtn.gameObject, "TutorialSlotCat_2");
			else
				Point(onReady ? ui.readyMenu.catSlotBtn.gameObject : null, "TutorialSlotCat_1");
			break;
		case TutorialStage.UpgradeShip:
			if(tm.shipBoard.shipUpgradeMenu.gameObject.activeInHierarchy)
				Point(tm.shipBoard.shipUpgradeMenu.upgradeBtn.gameObject, "TutorialUpgradeShip_2");
			else
				Point(onReady ? tm.shipBoard.upgradeBtn.gameObject : null, "TutorialUpgradeShip_1");
			break;
		}
	}
}
