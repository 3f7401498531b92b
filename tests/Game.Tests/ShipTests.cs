/*
 * Drives the menus by button presses and frame steps to check ship buying, coin, fish and
 * free-by-video upgrades, the team bar and the subship menu. Most tests start from Enter, which
 * clears the tutorial flags, adds experience for a player level and opens the ready menu. Restart
 * rebuilds the scene from Play.save, so asserts made after it read values loaded back from the
 * save. After a Restart the tests fetch Database.Instance() again rather than use the reference
 * they held before.
 */
using UnityEngine;
using Xunit;

// Choose and buy a ship (J4), upgrade it, also free by video (J5), team cats and subships (J6).
public class ShipTests
{
	// Boots with the menu tutorials done, gives the exp for a player level, and enters the base.
	static ReadyMenu Enter(int exp)
	{
		Play.Start();
		Database db = Scene.Find<Database>();
		// The flags are cleared before the 60 start-up frames run, so the menus already see them
		// at 0 when they set up.
		for (int i = 0; i < db.tutorials.Length; i++) db.tutorials[i] = 0;
		Engine.Step(60);
		Database.Instance().AddLevelExp(exp);
		Play.Press(MenuSystem.Instance().titleMenu.gameStartBtn);
		// The ready menu is read only after the 90 frames that follow the start press.
		Engine.Step(90);
		return MenuSystem.Instance().readyMenu;
	}

	/// <summary>
	/// Builds the scene again from the save folder and steps one frame, so a test can check that
	/// its changes were written and read back.
	/// </summary>
	static void Restart()
	{
		Scene.Build(Play.save);
		Engine.Step(1);
	}

	/// <summary>
	/// Presses the right arrow `times` times and steps 5 frames after each press; 0 or a negative
	/// count presses nothing.
	/// </summary>
	static void Right(ShipBoard board, int times)
	{
		for (int i = 0; i < times; i++)
		{
			Play.Press(board.rightButton);
			Engine.Step(5);
		}
	}

	[Fact]
	public void ChooseAndBuyShip()
	{
		ReadyMenu ready = Enter(500);
		// Closes the daily reward panel first so that it does not take the later presses.
		Play.Press(MenuSystem.Instance().dailyRewardPanel.okBtn);
		Database db = Database.Instance();
		db.AddCoins(8000);
		// The balance is read after the 8000 is added, so the checks below expect exactly the 8000
		// price to come off.
		int coins = db.player.GetCoins();
		ShipSelectBoard board = ready.shipSelectBoard;
		// After the leftward swipe the current ship is 100001, the ship at index 1 in db.ships,
		// and the ready button stays hidden until that ship is bought.
		CatTests.Swipe(-320, 480);
		Assert.Equal(100001, db.player.curShip);
		Assert.False(ready.readyBtn.gameObject.activeSelf);
		Play.Press(board.buyBtn);
		Assert.Equal("Buy this ship for 8000 COINS?", MessageManager.Instance().text.text);
		Play.Press(MessageManager.Instance().yesBtn);
		Assert.Equal(ItemState.Bought, db.ships[1].itemState);
		Assert.Equal(coins - 8000, db.player.GetCoins());
		Assert.True(ready.readyBtn.gameObject.activeSelf);
		Assert.False(board.buyBtn.gameObject.activeSelf);
		Assert.False(ready.subshipBtn.gameObject.activeSelf);

		// The rebuilt scene must still show the bought state, the lower balance and the chosen
		// ship id.
		Restart();
		Assert.Equal(ItemState.Bought, Database.Instance().ships[1].itemState);
		Assert.Equal(coins - 8000, Database.Instance().player.GetCoins());
		Assert.Equal(100001, Database.Instance().player.curShip);
	}

	[Fact]
	public void BuyingShortOfCoinsOrFishTakesNothing()
	{
		ReadyMenu ready = Enter(5000);
		Database db = Database.Instance();
		MessageManager msg = MessageManager.Instance();
		// Adding 1000 minus the current total leaves exactly 1000, e.g. 3500 held gives
		// AddCoins(-2500).
		db.AddCoins(1000 - db.player.GetCoins());
		int fish = db.player.GetFish();
		// One step right shows ship 1, priced at 8000 coins as the previous test shows, well above
		// the 1000 held.
		Right(ready.shipSelectBoard, 1);
		Play.Press(ready.shipSelectBoard.buyBtn);
		// Yes on the purchase question gives the shortfall message, and yes on that message opens
		// the coins panel.
		Play.Press(msg.yesBtn);
		Assert.Equal("Insufficient coins.", msg.text.text);
		Play.Press(msg.yesBtn);
		Assert.True(MenuSystem.Instance().infoMenu.coinsPanel.gameObject.activeSelf);
		MenuSystem.Instance().infoMenu.coinsPanel.HideMenu();

		// Three more steps right reach ship 4, which is priced in fish.
		Right(ready.shipSelectBoard, 3);
		Play.Press(ready.shipSelectBoard.buyBtn);
		Assert.Equal("Buy this ship for 120 fish?", msg.text.text);
		Play.Press(msg.yesBtn);
		Assert.Equal("Insufficient fish.", msg.text.text);
		Play.Press(msg.yesBtn);
		Assert.True(MenuSystem.Instance().shopPanel.gameObject.activeSelf);
		// Neither refusal took coins or fish, and both ships are still OnSale.
		Assert.Equal(1000, db.player.GetCoins());
		Assert.Equal(fish, db.player.GetFish());
		Assert.Equal(ItemState.OnSale, db.ships[1].itemState);
		Assert.Equal(ItemState.OnSale, db.ships[4].itemState);
	}

	[Fact]
	public void UpgradeShipPaysAndSaves()
	{
		ShipBoard board = Enter(0).shipSelectBoard;
		Database db = Database.Instance();
		int coins = db.player.GetCoins();
		// No video parameters are set in this test and the free upgrade button is hidden.
		Assert.False(board.freeUpgradeBtn.gameObject.activeSelf);
		Play.Press(board.upgradeBtn);
		Assert.Equal("1000", board.shipUpgradeMenu.upgradeText.text);
		Play.Press(board.shipUpgradeMenu.upgradeBtn);
		// GetLevel counts from 0 while the label adds one, so level 1 reads LV.2.
		Assert.Equal(1, db.ships[0].GetLevel());
		Assert.Equal(coins - 1000, db.player.GetCoins());
		Assert.Equal("LV.2", board.ships[0].textLevel.text);

		Restart();
		Assert.Equal(1, Database.Instance().ships[0].GetLevel());
		Assert.Equal(coins - 1000, Database.Instance().player.GetCoins());
	}

	[Fact]
	public void UpgradeShortOfCoinsOrFishOrAtMaxTakesNothing()
	{
		ShipBoard board = Enter(0).shipSelectBoard;
		ShipUpgradeMenu menu = board.shipUpgradeMenu;
		Database db = Database.Instance();
		MessageManager msg = MessageManager.Instance();
		// Sets the balance to exactly 500, below the 1000 the first upgrade costs.
		db.AddCoins(500 - db.player.GetCoins());
		Play.Press(board.upgradeBtn);
		Play.Press(menu.upgradeBtn);
		Assert.Equal("Insufficient coins.", msg.text.text);
		Play.Press(msg.yesBtn);
		Assert.True(MenuSystem.Instance().infoMenu.coinsPanel.gameObject.activeSelf);
		Assert.Equal(0, db.ships[0].GetLevel());
		Assert.Equal(500, db.player.GetCoins());

		// From level 8 the upgrade is paid in fish, and 10 fish is too few.
		db.ships[0].SetLevel(8);
		db.AddFish(10 - db.player.GetFish());
		Play.Press(menu.upgradeBtn);
		Assert.Equal("Insufficient fish.", msg.text.text);
		Play.Press(msg.yesBtn);
		Assert.True(MenuSystem.Instance().shopPanel.gameObject.activeSelf);
		Assert.Equal(8, db.ships[0].GetLevel());

		// With 60 fish two upgrades go through, from 8 to 10, and together they use every fish; at
		// level 10 the button hides.
		db.AddFish(50);
		Play.Press(menu.upgradeBtn);
		Play.Press(menu.upgradeBtn);
		Assert.Equal(10, db.ships[0].GetLevel());
		Assert.False(menu.upgradeBtn.gameObject.activeSelf);
		// Calling Upgrade directly at the top level gets past the hidden button, and the level and
		// fish must still not change.
		menu.Upgrade();
		Assert.Equal(10, db.ships[0].GetLevel());
		Assert.Equal(0, db.player.GetFish());
	}

	[Fact]
	public void FreeUpgradeByVideoGivesOneLevelUpToTheLimit()
	{
		// Enter is written out here so that the video parameters can be set between boot and the
		// start press.
		Play.Start();
		Database db = Scene.Find<Database>();
		for (int i = 0; i < db.tutorials.Length; i++) db.tutorials[i] = 0;
		Engine.Step(60);
		WatchVideoManager.Instance().setVideoParameters(1, 0, 1, 5, -1, 5, 1);
		Play.Press(MenuSystem.Instance().titleMenu.gameStartBtn);
		Engine.Step(90);
		ShipBoard board = MenuSystem.Instance().readyMenu.shipSelectBoard;
		MessageManager msg = MessageManager.Instance();
		int coins = db.player.GetCoins();
		Assert.Equal(FreeButtonStatus.show, WatchVideoManager.Instance().GetFreeButtonStatus(Placement.shipUpgrade));
		Play.Press(board.freeUpgradeBtn);
		Play.Press(msg.yesBtn);
		Engine.Step(5);
		// The video alone does not raise the level; it rises only when OK is pressed on the
		// message that follows.
		Assert.Equal(0, db.ships[0].GetLevel());
		Play.Press(msg.okBtn);
		Assert.Equal(1, db.ships[0].GetLevel());
		Assert.Equal(coins, db.player.GetCoins());

		// After the one free use the button turns gray, and pressing it gives VideoAdNoVideo and
		// no level.
		Assert.Equal(FreeButtonStatus.gray, WatchVideoManager.Instance().GetFreeButtonStatus(Placement.shipUpgrade));
		Play.Press(board.freeUpgradeBtn);
		Assert.Equal("VideoAdNoVideo", msg.text.text);
		Play.Press(msg.okBtn);
		Assert.Equal(1, db.ships[0].GetLevel());
	}

	[Fact]
	public void TeamSlotTakesTheCatChosenInTheBar()
	{
		ReadyMenu ready = Enter(0);
		ReadyPanel panel = ready.readyPanel;
		Play.Press(ready.readyBtn);
		// Tapping team slot 1 opens the select bar, which lists MachineGun and RepairRobot.
		Play.Press(panel.catTeamBar.teamSlots[1].btn);
		Assert.True(panel.catSelectBar.backArea.gameObject.activeSelf);
		Assert.Equal(new[] { WeaponType.MachineGun, WeaponType.RepairRobot }, panel.catSelectBar.selectSlots.ConvertAll(s => s.weapon));
		Play.Press(panel.catSelectBar.selectSlots[1].btn);
		// Picking RepairRobot saves it in slot 1 with slot 0 None, and the bar closes.
		Assert.Equal(new[] { WeaponType.None, WeaponType.RepairRobot }, Database.Instance().GetCurTeam().weapons);
		Assert.Equal(WeaponType.RepairRobot, panel.catTeamBar.teamSlots[1].weapon);
		Assert.False(panel.catSelectBar.backArea.gameObject.activeSelf);
	}

	[Fact]
	public void SubshipMenuLoadsOwnedCatsAndKeepsTheSlotLocked()
	{
		ReadyMenu ready = Enter(1500);
		// MachineGun is put back on sale and RepairRobot placed in slot 0; after Load all the team
		// reads None, RepairRobot, with MachineGun nowhere.
		WeaponManager.Instance().weapons[(int)WeaponType.MachineGun].itemState = ItemState.OnSale;
		Database.Instance().GetCurTeam().weapons[0] = WeaponType.RepairRobot;
		Play.Press(ready.subshipBtn);
		Play.Press(ready.subshipMenu.loadAllCatBtn);
		Assert.Equal(new[] { WeaponType.None, WeaponType.RepairRobot }, Database.Instance().GetCurTeam().weapons);

		// With the SlotCat flag at 1 the slot stays locked: pressing To the slot gives the
		// missions message and the ready menu stays current.
		Database.Instance().tutorials[(int)TutorialStage.SlotCat] = 1;
		Play.Press(ready.subshipMenu.toTheSlotBtn);
		Assert.Equal("Complete 3 more missions to unlock this.", MessageManager.Instance().text.text);
		Assert.Same(ready, MenuSystem.Instance().curMenu);
	}
}
