/*
 * Checks shop purchases through the menus: paid packs that fail until the test marks the next
 * payment as paid, fish traded for coins and stamina, offerwall points turned into fish, and
 * redeem codes answered from files under the save's server folder. Each test starts from
 * EconomyTests.EnterBase and reads replies through EconomyTests.Message, and most end with
 * EconomyTests.Restart so that the totals checked are the ones read back from the save. The totals
 * here work out from a base of 10 fish, 10 stamina and 1500 coins.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests
{
	[Fact]
	public void FishPackUnpaidShowsTheFailureAndPaidByTheTestGrants()
	{
		Database db = EconomyTests.EnterBase();
		MenuSystem ui = MenuSystem.Instance();
		Play.Press(ui.infoMenu.fishBtn);
		ShopPack pack = ui.shopPanel.shopItems[1];
		Assert.Equal("x130", pack.textGet.text);
		// Splitting the press into Tap and Release lets the waiting panel be checked before any
		// frame runs; one step later the unpaid result has closed it.
		pack.btn.Tap();
		pack.btn.Release();
		Assert.True(ui.waitingPanel.gameObject.activeSelf);
		Engine.Step(2);
		Assert.False(ui.waitingPanel.gameObject.activeSelf);
		Assert.Equal("PayFailedTip", EconomyTests.Message());
		Assert.Equal(10, db.player.GetFish());
		// A failed payment leaves the transaction NotDeal and the fish at 10.
		Assert.Equal(TransactionState.NotDeal, ShopManager.Instance().curTransaction.state);
		Play.Press(MessageManager.Instance().okBtn);

		// Paid by the test's own call: the fish, and 30 stamina for the first purchase.
		GoogleIAB.testPayNext("com.nk.fishpack2");
		Play.Press(pack.btn);
		Engine.Step(1);
		Assert.Equal("You got 130 fish!", EconomyTests.Message());
		Assert.False(ShopManager.Instance().FirstBuy());
		// FirstBuy is now false; after the reload 10 + 130 fish makes 140 and 10 + 30 stamina
		// makes 40.
		db = EconomyTests.Restart();
		Assert.Equal(140, db.player.GetFish());
		Assert.Equal(40, db.player.GetStamina());
	}

	[Fact]
	public void FishExchangedForCoinsAndStaminaAndSaved()
	{
		Database db = EconomyTests.EnterBase();
		// The 20 extra fish make 30, and the two trades use 20 of them: item 4 adds 2000 coins
		// (1500 to 3500) and item 7 adds 5 stamina (10 to 15).
		db.AddFish(20);
		MenuSystem ui = MenuSystem.Instance();
		Play.Press(ui.infoMenu.coinsBtn);
		Play.Press(ui.shopPanel.shopItems[4].btn);
		Assert.Equal("You got 2000 coins!", EconomyTests.Message());
		Play.Press(MessageManager.Instance().okBtn);
		Play.Press(ui.infoMenu.coinsPanel.backBtn);
		Play.Press(ui.infoMenu.staminaBtn);
		Play.Press(ui.shopPanel.shopItems[7].btn);
		Assert.Equal("You got 5 cookies!", EconomyTests.Message());

		db = EconomyTests.Restart();
		Assert.Equal(3500, db.player.GetCoins());
		Assert.Equal(15, db.player.GetStamina());
		Assert.Equal(10, db.player.GetFish());
	}

	[Fact]
	public void ShortOfFishTheMessageThenTheShop()
	{
		Database db = EconomyTests.EnterBase();
		MenuSystem ui = MenuSystem.Instance();
		Play.Press(ui.infoMenu.staminaBtn);
		// Item 8 costs more than the 10 fish held, so nothing changes, and yes on the message
		// opens the shop panel.
		Play.Press(ui.shopPanel.shopItems[8].btn);
		Assert.Equal("Insufficient fish.", EconomyTests.Message());
		Assert.Equal(10, db.player.GetFish());
		Assert.Equal(10, db.player.GetStamina());
		Play.Press(MessageManager.Instance().yesBtn);
		Assert.True(ui.shopPanel.gameObject.activeSelf);
	}

	[Fact]
	public void CarrierPackUnpaidFailsAndPaidByTheTestGrants()
	{
		Database db = EconomyTests.EnterBase();
		ShipBoard board = MenuSystem.Instance().readyMenu.shipSelectBoard;
		Play.Press(board.upgradeBtn);
		// With no payment marked the paid upgrade fails and ship 0 stays at level 0.
		Play.Press(board.shipUpgradeMenu.payUpgradeBtn);
		Assert.Equal("PayFailedTip", EconomyTests.Message());
		Assert.Equal(0, db.ships[0].GetLevel());
		Assert.Equal(TransactionState.NotDeal, ShopManager.Instance().curTransaction.state);
		Play.Press(MessageManager.Instance().okBtn);

		// Once PaySDKManager.testPayNext marks the next payment as paid, the same press raises
		// ship 0 to its maximum level, which the reload must keep.
		PaySDKManager.testPayNext();
		Play.Press(board.shipUpgradeMenu.payUpgradeBtn);
		int max = db.ships[0].GetMaxLevel();
		Assert.Equal(max, EconomyTests.Restart().ships[0].GetLevel());
	}

	[Fact]
	public void OfferwallPointsTurnedIntoFishAndSaved()
	{
		Database db = EconomyTests.EnterBase();
		MenuSystem ui = MenuSystem.Instance();
		Play.Press(ui.infoMenu.fishBtn);
		// With 0 points the free button gives the wait message and no fish.
		TapjoyPlugin.tapPoints = 0;
		Play.Press(ShopManager.Instance().fishFreeBtn);
		Engine.Step(3);
		Assert.Equal("FreeWaitTip", EconomyTests.Message());
		Assert.Equal(10, db.player.GetFish());
		Play.Press(MessageManager.Instance().okBtn);

		// 25 points give 25 fish and reset the points to 0, so 10 + 25 = 35 fish is saved.
		TapjoyPlugin.tapPoints = 25;
		Play.Press(ShopManager.Instance().fishFreeBtn);
		Engine.Step(3);
		Assert.Equal("You got 25 fish!", EconomyTests.Message());
		Assert.Equal(0, TapjoyPlugin.tapPoints);
		Assert.Equal(35, EconomyTests.Restart().player.GetFish());
	}

	// Types the code on the redeem panel's keyboard and sends it.
	static void Redeem(string code)
	{
		RedeemPanel panel = MenuSystem.Instance().shopPanel.redeemPanel;
		panel.keyboard.text = code;
		// A frame runs between setting the text and the press, and three more after it before the
		// caller reads the reply.
		Engine.Step(1);
		Play.Press(panel.redeemBtn);
		Engine.Step(3);
	}

	[Fact]
	public void RedeemCodeGivesItsRewardsOnce()
	{
		// The server file gives the code its rewards with Redeem false; the totals after the
		// reload show them given only once: 10 + 50 fish, 1500 + 1000 coins and 10 + 5 stamina.
		Database db = EconomyTests.EnterBase(() => EconomyTests.ServerFile("classes/Redeem/r1.json",
			new Hashtable { { "Code", "CATS2014" }, { "Fish", 50 }, { "Coins", 1000 }, { "Stamina", 5 }, { "Redeem", false } }));
		MenuSystem ui = MenuSystem.Instance();
		Play.Press(ui.infoMenu.fishBtn);
		Play.Press(ui.shopPanel.redeemBtn);
		Redeem("CATS2014");
		Assert.Equal("RedeemSucessfulTip", EconomyTests.Message());
		Assert.False(ui.waitingPanel.gameObject.activeSelf);
		Play.Press(MessageManager.Instance().okBtn);
		Redeem("CATS2014");
		Assert.Equal("RedeemAlreadyTip", EconomyTests.Message());

		db = EconomyTests.Restart();
		Assert.Equal(60, db.player.GetFish());
		Assert.Equal(2500, db.player.GetCoins());
		Assert.Equal(15, db.player.GetStamina());
	}

	[Fact]
	public void RedeemUnknownOrOffline()
	{
		Database db = EconomyTests.EnterBase();
		MenuSystem ui = MenuSystem.Instance();
		Play.Press(ui.infoMenu.fishBtn);
		Play.Press(ui.shopPanel.redeemBtn);
		Redeem("NOPE");
		Assert.Equal("RedeemNotInvalidTip", EconomyTests.Message());
		Play.Press(MessageManager.Instance().okBtn);
		// The server fails to answer: its message, and the wait is closed.
		File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(Play.save, "server", "classes", "Redeem")).FullName, "bad.json"), "{");
		// The unreadable file makes the server answer fail, giving the -1 network error.
		Redeem("NOPE");
		Assert.Equal("Network error (-1). Please try again later.", EconomyTests.Message());
		Assert.False(ui.waitingPanel.gameObject.activeSelf);
		Play.Press(MessageManager.Instance().okBtn);
		// With the network marked unreachable even a known code gets the -1 error, and no fish
		// arrive.
		Application.internetReachability = NetworkReachability.NotReachable;
		Redeem("CATS2014");
		Assert.Equal("Network error (-1). Please try again later.", EconomyTests.Message());
		Assert.Equal(10, db.player.GetFish());
	}
}
