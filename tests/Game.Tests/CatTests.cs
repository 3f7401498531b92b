/*
 * Drives the game's cat menus with simulated presses, swipes and frame steps, and checks cat
 * upgrades, feeding, unlocking, slot draws and video rewards. Where a result must persist, it
 * reloads the save and checks again. Each test begins with EnterBase. It starts a new save through
 * Play.Start, sets each tutorial flag to 1 if pending or 0 otherwise, steps past the title and
 * takes the first login reward if its panel shows. It then brings coins to the amount asked.
 * Reload rebuilds the scene from Play.save and steps one frame. Message gives the message box
 * text, or null while the box is hidden.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CatTests
{
	// A new save whose tutorials are done (but those named), entered from the title into the base,
	// the first day's login reward taken, with the coins given.
	internal static void EnterBase(int coins, params int[] pending)
	{
		Play.Start();
		Database db = Scene.Find<Database>();
		for (int i = 0; i < db.tutorials.Length; i++) db.tutorials[i] = System.Array.IndexOf(pending, i) >= 0 ? 1 : 0;
		Engine.Step(60);
		Play.Press(MenuSystem.Instance().titleMenu.gameStartBtn);
		Engine.Step(90);
		if (MenuSystem.Instance().dailyRewardPanel.gameObject.activeSelf) Play.Press(MenuSystem.Instance().dailyRewardPanel.okBtn);
		// Adds the difference instead of setting a value, so coins end at exactly the amount asked
		// whatever the login reward gave. For example, 1500 held and 1000 asked adds -500.
		db.AddCoins(coins - db.player.GetCoins());
	}

	// The same save loaded again, as a new start of the program.
	internal static void Reload()
	{
		Scene.Build(Play.save);
		Engine.Step(1);
	}

	static Weapon Cat(WeaponType type)
	{
		// Cats sit in weapons at the index of their WeaponType value.
		return WeaponManager.Instance().weapons[(int)type];
	}

	static string Message()
	{
		MessageManager mm = MessageManager.Instance();
		return mm.box.activeSelf ? mm.text.text : null;
	}

	// A swipe along the cats menu's strip (or across the screen at another height).
	internal static void Swipe(float dx, float y = 180)
	{
		// Presses at screen x 320 and holds three frames. Then it moves by dx, holds three more,
		// releases and steps five. A negative dx swipes to the left.
		Engine.SetMouse(new Vector3(320, y, 0));
		Engine.MouseDown();
		Engine.Step(3);
		Engine.SetMouse(new Vector3(320 + dx, y, 0));
		Engine.Step(3);
		Engine.MouseUp();
		Engine.Step(5);
	}

	static void OpenCats()
	{
		Play.Press(MenuSystem.Instance().readyMenu.catsBtn);
		Engine.Step(60);
	}

	[Fact]
	public void CatUpgradedFedAndUpgradedFreeByVideoAllSaved()
	{
		EnterBase(1000);
		// The server turns the cat video on.
		File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(Play.save, "server", "classes", "GameVars")).FullName, "ads.json"),
			"{\"Key\":\"AdParams\",\"Value\":\"{\\\"catUpgradeLimit\\\":5}\"}");
		// The sync button reads the file just written, which carries a catUpgradeLimit of 5 among
		// the AdParams.
		Play.Press(MenuSystem.Instance().readyMenu.synBtn);
		Engine.Step(5);
		OpenCats();
		CatsMenu menu = MenuSystem.Instance().catsMenu;
		Assert.Same(menu, MenuSystem.Instance().curMenu);
		Play.Press(menu.upgradeBtn);
		Play.Press(menu.catUpgradeMenu.upgradeBtn);
		Assert.Equal(1, Cat(WeaponType.MachineGun).GetLevel());
		// The first upgrade, from level 0 to 1, costs 300: 1000 coins become 700.
		Assert.Equal(700, Database.Instance().player.GetCoins());
		Play.Press(menu.catUpgradeMenu.backBtn);
		Play.Press(menu.feedBtn);
		// Feeding costs 200 more (700 to 500) and lifts mood above the 0.5 a new cat starts with.
		Assert.Equal(500, Database.Instance().player.GetCoins());
		Assert.True(Cat(WeaponType.MachineGun).moodPoint > 0.5f);
		Play.Press(menu.foodSlotMenu.backBtn);
		Play.Press(menu.freeUpgradeBtn);
		Play.Press(MessageManager.Instance().yesBtn);
		Engine.Step(5);
		Assert.Equal("VideoAdCatUpgradeSuccess", Message());
		Play.Press(MessageManager.Instance().okBtn);
		// The video upgrade takes no coins: the level reaches 2 while coins stay at 500.
		Assert.Equal(2, Cat(WeaponType.MachineGun).GetLevel());
		float mood = Cat(WeaponType.MachineGun).moodPoint;

		// Level, mood and coins must all come back unchanged from the save.
		Reload();
		Assert.Equal(2, Cat(WeaponType.MachineGun).GetLevel());
		Assert.Equal(mood, Cat(WeaponType.MachineGun).moodPoint);
		Assert.Equal(500, Database.Instance().player.GetCoins());
	}

	[Fact]
	public void CatsLockedUntilTheirTutorialBrowsedBySwipeOrTapUnownedOnlyTold()
	{
		// With tutorial 1 pending, the cats button is hidden and pressing catsEmptyBtn only
		// reports the missions still needed.
		EnterBase(1000, 1);
		ReadyMenu ready = MenuSystem.Instance().readyMenu;
		Assert.False(ready.catsBtn.gameObject.activeSelf);
		Play.Press(ready.catsEmptyBtn);
		Assert.Equal("Complete 1 more missions to unlock this.", Message());

		// A second EnterBase starts a fresh save with every tutorial done.
		EnterBase(1000);
		OpenCats();
		CatsMenu menu = MenuSystem.Instance().catsMenu;
		Assert.Equal("300", menu.textCoins.text);
		// Putting the repair robot at max level means two left swipes of 220 reach it with its
		// price text hidden. A swipe back shows the machine gun's 300 again.
		Cat(WeaponType.RepairRobot).SetLevel(WeaponManager.Instance().catMaxLevel);
		Swipe(-220);
		Swipe(-220);
		Assert.Equal("RepairRobot_Name", menu.textName.text);
		Assert.False(menu.textCoins.gameObject.activeSelf);
		Swipe(220);
		Assert.Equal("MachineGun_Name", menu.textName.text);
		Assert.True(menu.textCoins.gameObject.activeSelf);
		Assert.Equal("300", menu.textCoins.text);
		// Tapping a slot opens that cat. Tapping the unowned BeamGun only shows GetNewCatTip and
		// keeps the cat shown before.
		Play.Press(menu.catUpgradeSlots[(int)WeaponType.RepairRobot].btn);
		Assert.Equal("RepairRobot_Name", menu.textName.text);
		Play.Press(menu.catUpgradeSlots[(int)WeaponType.BeamGun].btn);
		Assert.Equal("GetNewCatTip", Message());
		Assert.Equal("RepairRobot_Name", menu.textName.text);
		// A slot not given its list still opens its cat.
		menu.catUpgradeSlots[(int)WeaponType.MachineGun].catMenuSlotList = null;
		Play.Press(menu.catUpgradeSlots[(int)WeaponType.MachineGun].btn);
		Assert.Equal("MachineGun_Name", menu.textName.text);
	}

	[Fact]
	public void UpgradeShortOfCoinsOrFishOffersPanelsEvolvesForFishStopsAtMax()
	{
		EnterBase(1000);
		OpenCats();
		CatUpgradeMenu upgrade = MenuSystem.Instance().catsMenu.catUpgradeMenu;
		Play.Press(MenuSystem.Instance().catsMenu.upgradeBtn);
		// At level 3 the price is more than the 1000 coins held. Yes on the message opens the
		// coins panel, and the level stays 3.
		Cat(WeaponType.MachineGun).SetLevel(3);
		Play.Press(upgrade.upgradeBtn);
		Assert.Equal("Insufficient coins.", Message());
		Play.Press(MessageManager.Instance().yesBtn);
		Assert.True(MenuSystem.Instance().infoMenu.coinsPanel.gameObject.activeSelf);
		Assert.Equal(3, Cat(WeaponType.MachineGun).GetLevel());

		// Level 4 evolves for 10 fish.
		Cat(WeaponType.MachineGun).SetLevel(4);
		// A new save holds 10 fish, so taking 5 leaves too few for the evolve and yes opens the
		// shop. Once they are back, the evolve spends all 10 fish and no coins.
		Database.Instance().AddFish(-5);
		Play.Press(upgrade.upgradeBtn);
		Assert.Equal("Insufficient fish.", Message());
		Play.Press(MessageManager.Instance().yesBtn);
		Assert.True(MenuSystem.Instance().shopPanel.gameObject.activeSelf);
		Database.Instance().AddFish(5);
		Play.Press(upgrade.upgradeBtn);
		Assert.Equal(5, Cat(WeaponType.MachineGun).GetLevel());
		Assert.Equal(0, Database.Instance().player.GetFish());
		Assert.Equal(1000, Database.Instance().player.GetCoins());

		// At max level, UpgradeCat changes nothing: the level stays at max and coins stay at 1000
		// + 100000 = 101000.
		Cat(WeaponType.MachineGun).SetLevel(WeaponManager.Instance().catMaxLevel);
		Database.Instance().AddCoins(100000);
		upgrade.UpgradeCat();
		Assert.Equal(WeaponManager.Instance().catMaxLevel, Cat(WeaponType.MachineGun).GetLevel());
		Assert.Equal(101000, Database.Instance().player.GetCoins());
	}

	[Fact]
	public void FeedShortOfCoinsOffersCoinsPanelAndFreeUpgradeNeedsServerAndSingleCost()
	{
		// With 100 coins, feeding (200 in the first test) is refused, so mood stays at 0.5 and
		// coins at 100.
		EnterBase(100);
		OpenCats();
		CatsMenu menu = MenuSystem.Instance().catsMenu;
		// With no video parameters from the server, the free upgrade button starts hidden.
		Assert.False(menu.freeUpgradeBtn.gameObject.activeSelf);
		Play.Press(menu.feedBtn);
		Assert.Equal("Insufficient coins.", Message());
		Assert.Equal(0.5f, Cat(WeaponType.MachineGun).moodPoint);
		Assert.Equal(100, Database.Instance().player.GetCoins());

		// With video parameters set, a level-0 cat may show the free button. It is refused at
		// level 4, and again once tutorial 1 is pending.
		WatchVideoManager.Instance().setVideoParameters(1, 1, 1, 5, 5, 5, 5);
		Assert.True(menu.CanShowFreeButton());
		Cat(WeaponType.MachineGun).SetLevel(4);
		Assert.False(menu.CanShowFreeButton());
		Cat(WeaponType.MachineGun).SetLevel(0);
		Database.Instance().tutorials[1] = 1;
		Assert.False(menu.CanShowFreeButton());
	}

	[Fact]
	public void NormalSlotSpendsFishAndGivesCatOrItemUsesSaved()
	{
		EnterBase(1000);
		// Without a camera anchor of its own the slot menu is shown where the camera is.
		MenuSystem.Instance().catSlotMenu.cameraTarget = null;
		Play.Press(MenuSystem.Instance().readyMenu.catSlotBtn);
		Engine.Step(60);
		CatSlotMenu slot = MenuSystem.Instance().catSlotMenu;
		Assert.Same(slot, MenuSystem.Instance().curMenu);
		// The normal draw costs 10 fish, all a new save holds.
		Play.Press(slot.normalSlotBtn);
		Play.Press(MessageManager.Instance().yesBtn);
		Assert.Equal(0, Database.Instance().player.GetFish());
		// Escape during the draw does not leave the menu: after 30 frames it is still current, and
		// 40 more bring up the result panel.
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(30);
		Assert.Same(slot, MenuSystem.Instance().curMenu);
		Engine.Step(40);
		Assert.True(slot.slotPanel.gameObject.activeSelf);
		int cats = WeaponManager.Instance().GetCatCount();
		int uses = 0;
		foreach (ShipSkillData skill in Database.Instance().shipSkills) uses += skill.count;
		// A new save owns 2 cats. The draw gives either a third cat with no item uses, or 2 item
		// uses with the cats unchanged.
		Assert.True(cats == 3 && uses == 0 || cats == 2 && uses == 2);

		Reload();
		Assert.Equal(cats, WeaponManager.Instance().GetCatCount());
		Assert.Equal(0, Database.Instance().player.GetFish());
	}

	[Fact]
	public void SlotShortOfFishOffersShopAndAllCatsOwnedPaysItemUses()
	{
		EnterBase(1000);
		// This leaves 9 fish, one short of the normal draw's 10. Yes then opens the shop and no
		// fish is spent.
		Database.Instance().AddFish(-1);
		Play.Press(MenuSystem.Instance().readyMenu.catSlotBtn);
		Engine.Step(60);
		CatSlotMenu slot = MenuSystem.Instance().catSlotMenu;
		Play.Press(slot.normalSlotBtn);
		Play.Press(MessageManager.Instance().yesBtn);
		Assert.Equal("Insufficient fish.", Message());
		Play.Press(MessageManager.Instance().yesBtn);
		Assert.True(MenuSystem.Instance().shopPanel.gameObject.activeSelf);
		Assert.Equal(9, Database.Instance().player.GetFish());
		Play.Press(MenuSystem.Instance().shopPanel.backBtn);

		// Once every cat is bought, the advance button is hidden and the normal draw pays 2 item
		// uses, shown as x2.
		foreach (Weapon cat in WeaponManager.Instance().weapons) cat.itemState = ItemState.Bought;
		Database.Instance().AddFish(1);
		Play.Press(slot.backBtn);
		Engine.Step(60);
		Play.Press(MenuSystem.Instance().readyMenu.catSlotBtn);
		Engine.Step(60);
		Assert.False(slot.advanceSlotBtn.gameObject.activeSelf);
		Play.Press(slot.normalSlotBtn);
		Play.Press(MessageManager.Instance().yesBtn);
		Engine.Step(70);
		Assert.Equal("x2", slot.slotPanel.textCount.text);
		int uses = 0;
		foreach (ShipSkillData skill in Database.Instance().shipSkills) uses += skill.count;
		Assert.Equal(2, uses);
		Play.Press(slot.slotPanel.backBtn);
		slot.CrazySlot();
		Assert.Equal("AllCat", Message());
	}

	[Fact]
	public void AdvanceSlotGivesNewCatAndCrazySlotUnpaidGivesNothing()
	{
		EnterBase(1000);
		Play.Press(MenuSystem.Instance().readyMenu.catSlotBtn);
		Engine.Step(60);
		CatSlotMenu slot = MenuSystem.Instance().catSlotMenu;
		// The advance draw costs 2 fish: 10 become 8, and a third cat is added.
		Assert.Equal("x2", slot.tAdvanceFish.text);
		Play.Press(slot.advanceSlotBtn);
		Play.Press(MessageManager.Instance().yesBtn);
		Engine.Step(70);
		Assert.Equal(3, WeaponManager.Instance().GetCatCount());
		Assert.Equal(8, Database.Instance().player.GetFish());
		Play.Press(slot.slotPanel.backBtn);

		// CrazySlot's payment fails here (PayFailedTip), so cats stay at 3 and fish at 8.
		slot.CrazySlot();
		Play.Press(MessageManager.Instance().yesBtn);
		Engine.Step(3);
		Assert.Equal("PayFailedTip", Message());
		Engine.Step(70);
		Assert.Equal(3, WeaponManager.Instance().GetCatCount());
		Assert.Equal(8, Database.Instance().player.GetFish());
	}

	[Fact]
	public void FreeSpinByVideoUpToFiveTimes()
	{
		EnterBase(1000);
		// Four plays are already recorded, so this free spin is the fifth. The next one shows
		// VideoAdNoVideo.
		PlayerPrefs.SetInt("catSlotPlayTimes", 4);
		// Only new cats are drawn.
		ConfigHelper.Instance().catConfig.itemRate = -1;
		// With the item rate at -1 and owned cats at weight 0, the draw can only give a cat not
		// yet owned.
		foreach (Weapon cat in WeaponManager.Instance().weapons) if (cat.itemState == ItemState.Bought) cat.weight = 0;
		Play.Press(MenuSystem.Instance().readyMenu.catSlotBtn);
		Engine.Step(60);
		CatSlotMenu slot = MenuSystem.Instance().catSlotMenu;
		Play.Press(slot.freeSlotBtn);
		Play.Press(MessageManager.Instance().yesBtn);
		Engine.Step(5);
		Assert.Equal("VideoAdSlotSuccess", Message());
		Play.Press(MessageManager.Instance().okBtn);
		Engine.Step(70);
		Assert.True(slot.slotPanel.gameObject.activeSelf);
		// The free spin spends no fish (10 stay) and adds a third cat. The Assert.All checks that
		// every bought cat is still level 0.
		Assert.Equal(10, Database.Instance().player.GetFish());
		Assert.Equal(3, WeaponManager.Instance().GetCatCount());
		Assert.All(WeaponManager.Instance().weapons, cat => Assert.True(cat.itemState != ItemState.Bought || cat.GetLevel() == 0));
		Play.Press(slot.slotPanel.backBtn);
		Play.Press(slot.backBtn);
		Engine.Step(60);
		Play.Press(MenuSystem.Instance().readyMenu.catSlotBtn);
		Engine.Step(60);
		Play.Press(slot.freeSlotBtn);
		Assert.Equal("VideoAdNoVideo", Message());
	}
}
