/*
 * Drives the base menus through button presses, the Escape key and frame steps, and each test
 * starts from a fresh save made by Play.Start or Enter. A tutorial is marked done by writing 0
 * into Database.tutorials at its stage's index before the first frames run, so each test picks
 * exactly which guided tutorials are still pending. Persistence is checked by rebuilding the scene
 * on the same save folder with Scene.Build and reading the reloaded values. Tip reads the tutorial
 * tip bar, whose text the tests compare with each step's expected key.
 */
using UnityEngine;
using Xunit;

// Back key, title, options (J3) and the guided menu tutorials (J2).
public class NavigationTests
{
	// Boots with the given tutorials done, sets the mission reached, and enters the base.
	static MenuSystem Enter(int mission, params int[] done)
	{
		Play.Start();
		foreach (int i in done) Scene.Find<Database>().tutorials[i] = 0;
		Engine.Step(60);
		// Set after the boot frames but before start is pressed, so the base sees this mission
		// index when it opens and decides from it which tutorial starts and which buttons stay
		// locked.
		MissionManager.Instance().curMissionIndex = mission;
		Play.Press(MenuSystem.Instance().titleMenu.gameStartBtn);
		Engine.Step(90);
		return MenuSystem.Instance();
	}

	/// <summary>
	/// One Escape press, then enough frames for the resulting change to finish: callers pass 10 to
	/// close a panel, 30 for a menu slide and 1 for the quit request.
	/// </summary>
	static void Back(int frames)
	{
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(frames);
	}

	static string Tip()
	{
		return TutorialManager.Instance().tipBar.text.text;
	}

	[Fact]
	public void BackKeyClosesPanelThenLeavesBaseThenQuits()
	{
		// Tutorials 0 to 7 done leave none pending, so Escape works normally. The first press
		// closes the open ready panel, the second leaves the base for the title, and the third, on
		// the title, asks to quit.
		MenuSystem ui = Enter(0, 0, 1, 2, 3, 4, 5, 6, 7);
		Play.Press(ui.readyMenu.readyBtn);
		Engine.Step(10);
		Assert.True(ui.readyPanel.gameObject.activeSelf);
		Back(10);
		Assert.False(ui.readyPanel.gameObject.activeSelf);
		Assert.Same(ui.readyMenu, ui.curMenu);
		Back(30);
		Assert.Same(ui.titleMenu, ui.curMenu);
		Back(1);
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void BackKeyIgnoredInTutorialOrWhileWaiting()
	{
		// Only tutorial 0 is done, so the Departure tutorial is running and Escape is ignored,
		// while the ready menu's own back button still works.
		MenuSystem ui = Enter(0, 0);
		Assert.True(TutorialManager.Instance().InTutorial(TutorialStage.Departure));
		Back(30);
		Assert.Same(ui.readyMenu, ui.curMenu);
		Play.Press(ui.readyMenu.backBtn);
		Engine.Step(30);
		Assert.Same(ui.titleMenu, ui.curMenu);

		ui = Enter(0, 0, 1, 2, 3, 4, 5, 6, 7);
		// With every tutorial done, the shown waiting panel alone blocks Escape; once it is
		// hidden, the same key leaves the base.
		ui.waitingPanel.ShowMenu();
		Back(30);
		Assert.Same(ui.readyMenu, ui.curMenu);
		ui.waitingPanel.HideMenu();
		Back(30);
		Assert.Same(ui.titleMenu, ui.curMenu);
	}

	[Fact]
	public void OptionsKeepVolumesForTheNextStart()
	{
		Play.Start();
		Engine.Step(60);
		TitleMenu title = MenuSystem.Instance().titleMenu;
		Play.Press(title.optionBtn);
		// Each box turns its sound off, so the effect volume and the music source both drop to 0
		// at once.
		Play.Press(title.optionMenu.soundBox.btn);
		Play.Press(title.optionMenu.musicBox.btn);
		Assert.Equal(0f, AudioManager.Instance().fxVol);
		Assert.Equal(0f, AudioManager.Instance().bgm.volume);

		// Rebuilding on the same save folder acts as a new start, so the volumes must come back as
		// 0 from what was stored.
		Scene.Build(Play.save);
		Engine.Step(2);
		AudioManager am = AudioManager.Instance();
		Assert.Equal(0f, am.fxVol);
		Assert.Equal(0f, am.bgmVol);
		Assert.Equal(0f, am.bgm.volume);
		title = MenuSystem.Instance().titleMenu;
		Play.Press(title.optionBtn);
		// The music box reopens unticked to match the stored 0; ticking it restores 0.3, both in
		// the audio manager and in PlayerPrefs under BgmVol.
		Assert.False(title.optionMenu.musicBox.on);
		Play.Press(title.optionMenu.musicBox.btn);
		Assert.Equal(0.3f, am.bgmVol);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("BgmVol"));
	}

	[Fact]
	public void DepartureTutorialLeadsNewPlayerToPlayAndIsSaved()
	{
		// With only tutorial 0 done, entering the base starts the Departure tutorial at its first
		// tip.
		MenuSystem ui = Enter(0, 0);
		ReadyPanel panel = ui.readyPanel;
		Assert.Equal("TutorialDeparture_1", Tip());
		Play.Press(ui.readyMenu.readyBtn);
		// Done twice: tapping a team slot shows step 2, then taking the select bar's first entry
		// shows step 3. That same first entry is expected to give MachineGun for slot 0 and
		// RepairRobot for slot 1.
		for (int i = 0; i < 2; i++)
		{
			Assert.Equal("TutorialDeparture_2", Tip());
			Play.Press(panel.catTeamBar.teamSlots[i].btn);
			Assert.Equal("TutorialDeparture_3", Tip());
			Play.Press(panel.catSelectBar.selectSlots[0].btn);
		}
		Assert.Equal("TutorialDeparture_4", Tip());
		Assert.Equal(new[] { WeaponType.MachineGun, WeaponType.RepairRobot }, Database.Instance().GetCurTeam().weapons);
		Play.Press(panel.playBtn);
		Assert.False(TutorialManager.Instance().InTutorial());

		// The rebuild shows that pressing play wrote Departure to the save as done (0).
		Scene.Build(Play.save);
		Engine.Step(1);
		Assert.Equal(0, Database.Instance().tutorials[(int)TutorialStage.Departure]);
	}

	/// <summary>
	/// Each row gives the mission index reached, the tutorial expected to start on entry (null for
	/// none) and the tutorial indices already done. For example, mission 2 with 0, 6 and 1 done
	/// starts FeedCat, while the same mission with 4 also done starts UpgradeShip instead, so
	/// pending tutorials are taken in turn.
	/// </summary>
	[Theory]
	[InlineData(0, null, new[] { 0, 6 })]
	[InlineData(1, TutorialStage.UpgradeCat, new[] { 0, 6 })]
	[InlineData(2, TutorialStage.FeedCat, new[] { 0, 6, 1 })]
	[InlineData(2, TutorialStage.UpgradeShip, new[] { 0, 6, 1, 4 })]
	[InlineData(3, TutorialStage.SlotCat, new[] { 0, 6, 1, 3, 4 })]
	public void GuidedTutorialsStartInTurnByMission(int mission, TutorialStage? expected, int[] done)
	{
		Enter(mission, done);
		TutorialManager tm = TutorialManager.Instance();
		// Equal covers both the null row and the rows that expect the flow object stored at that
		// stage's index.
		Assert.Equal(expected == null ? null : tm.flows[(int)expected], tm.curTutorial);
		if (expected != TutorialStage.SlotCat) return;

		// The slot tutorial's spin wins a new cat; the ready panel then leads to picking it.
		MenuSystem ui = MenuSystem.Instance();
		Play.Press(ui.readyMenu.catSlotBtn);
		Engine.Step(60);
		Play.Press(ui.catSlotMenu.advanceSlotBtn);
		// The advanced spin asks for confirmation; yes starts it, and the 70 frames after it let
		// the spin finish with a new cat flagged.
		Play.Press(MessageManager.Instance().yesBtn);
		Engine.Step(70);
		Assert.True(WeaponManager.Instance().CheckNew());
		Play.Press(ui.catSlotMenu.slotPanel.backBtn);
		// Both back buttons and 90 frames return to the ready menu, where the ready button starts
		// SelectNewCat because a new cat is waiting.
		Play.Press(ui.catSlotMenu.backBtn);
		Engine.Step(90);
		Play.Press(ui.readyMenu.readyBtn);
		Assert.Same(tm.flows[(int)TutorialStage.SelectNewCat], tm.curTutorial);
		Play.Press(ui.readyPanel.catTeamBar.teamSlots[1].btn);
		Play.Press(ui.readyPanel.catSelectBar.selectSlots[0].btn);
		// Placing the new cat in team slot 1 ends the flow, and the rebuild confirms SelectNewCat
		// was saved as done.
		Assert.Null(tm.curTutorial);
		Scene.Build(Play.save);
		Engine.Step(1);
		Assert.Equal(0, Database.Instance().tutorials[(int)TutorialStage.SelectNewCat]);
	}

	[Fact]
	public void UpgradeShipTutorialEndsWithTheUpgrade()
	{
		// Tutorials 0, 1, 4 and 6 done at mission 2 leave UpgradeShip pending, the same case as
		// the theory's fourth row.
		MenuSystem ui = Enter(2, 0, 1, 4, 6);
		ShipBoard board = ui.readyMenu.shipSelectBoard;
		Assert.Equal("TutorialUpgradeShip_1", Tip());
		Play.Press(board.upgradeBtn);
		Assert.Equal("TutorialUpgradeShip_2", Tip());
		// The upgrade is the last step: one frame later the tutorial is over and saved as done,
		// and the first ship is at level 1.
		Play.Press(board.shipUpgradeMenu.upgradeBtn);
		Engine.Step(1);
		Assert.False(TutorialManager.Instance().InTutorial());
		Assert.Equal(0, Database.Instance().tutorials[(int)TutorialStage.UpgradeShip]);
		Assert.Equal(1, Database.Instance().ships[0].GetLevel());
	}

	[Fact]
	public void LockedButtonsTellMissionsLeftAndItemStepGivesShields()
	{
		// At mission 0 with tutorials 0 and 6 done, the cats button is hidden. Its empty
		// counterpart answers with the missions still needed, 1 for cats and 3 for the cat slot,
		// and each message is closed with ok before the next press.
		MenuSystem ui = Enter(0, 0, 6);
		MessageManager msg = MessageManager.Instance();
		Assert.False(ui.readyMenu.catsBtn.gameObject.activeSelf);
		Play.Press(ui.readyMenu.catsEmptyBtn);
		Assert.Equal("Complete 1 more missions to unlock this.", msg.text.text);
		Play.Press(msg.okBtn);
		Play.Press(ui.readyMenu.catSlotEmptyBtn);
		Assert.Equal("Complete 3 more missions to unlock this.", msg.text.text);
		Play.Press(msg.okBtn);
		Assert.False(ui.readyMenu.shipsBtn.gameObject.activeSelf);
		// Unlocked, the ships button is back on the next visit.
		Database.Instance().tutorials[(int)TutorialStage.UpgradeShip] = 0;
		Play.Press(ui.readyMenu.backBtn);
		Engine.Step(30);
		Play.Press(ui.titleMenu.gameStartBtn);
		Engine.Step(90);
		Assert.True(ui.readyMenu.shipsBtn.gameObject.activeSelf);

		// At mission 4 with tutorials 0 to 4 and 6 done, the Item step runs and completes on
		// entry. No flow is left, two shields are granted and equipped, Item is saved as done and
		// the item button shows.
		ui = Enter(4, 0, 1, 2, 3, 4, 6);
		Database db = Database.Instance();
		Assert.Null(TutorialManager.Instance().curTutorial);
		Assert.Equal(2, db.shipSkills[(int)ShipSkillType.Shield].count);
		Assert.Equal(ShipSkillType.Shield, db.player.item);
		Assert.Equal(0, db.tutorials[(int)TutorialStage.Item]);
		Assert.True(ui.readyMenu.itemBtn.gameObject.activeSelf);
	}
}
