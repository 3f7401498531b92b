/*
 * Plays the game's economy on fresh saves and checks coins, fish and stamina. It covers the daily
 * level fetched from a server file, the daily login reward, stamina recharge and its reminders on
 * pause, and a coins discount. Several tests restart on the same save to check that values
 * persist. EnterBase marks every tutorial done and runs an optional action before the first
 * frames, so settings land before the scene wakes. It then enters the base from the title, leaving
 * the login panel as it is. Restart rebuilds the scene from Play.save and stops at the title.
 * ServerFile writes JSON under the save's server folder, where the game's server calls read their
 * answers.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class EconomyTests
{
	// A new save of a player past the tutorials, in the base menu; a setting may be made before the scene wakes.
	public static Database EnterBase(Action before = null)
	{
		Play.Start();
		Database db = Scene.Find<Database>();
		for (int i = 0; i < db.tutorials.Length; i++) db.tutorials[i] = 0;
		before?.Invoke();
		Engine.Step(60);
		Play.Press(MenuSystem.Instance().titleMenu.gameStartBtn);
		Engine.Step(90);
		return Database.Instance();
	}

	// The program started again on the same save, at the title menu.
	public static Database Restart()
	{
		Scene.Build(Play.save);
		Engine.Step(60);
		return Database.Instance();
	}

	public static string Message()
	{
		MessageManager mm = MessageManager.Instance();
		return mm.box.activeSelf ? mm.text.text : null;
	}

	internal static void ServerFile(string path, object json)
	{
		string file = Path.Combine(Play.save, "server", path);
		// The path is relative to the save's server folder, and missing folders are created. An
		// example is functions/GetDailyLevel.json.
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, UniParseJSON.JSONHelper.JsonEncode(json));
	}

	static void DailyLevelAnswer(Level level)
	{
		// Day 5 shows on the panel as DAY 5. The level is serialized and encrypted with XmlSaver
		// into the LevelData string.
		Hashtable result = new Hashtable { { "Day", 5 }, { "Reward", "{\"cat\":\"LaserGun\"}" },
			{ "LevelData", XmlSaver.Encrypt(XmlSaver.SerializeObject(level, typeof(Level))) } };
		ServerFile("functions/GetDailyLevel.json", new Hashtable { { "result", result } });
	}

	[Fact]
	public void DailyLevelFetchedPlayedInDailyModeAndItsRewardsSaved()
	{
		// Before the scene wakes, the first ship's team gets the machine gun and the repair robot.
		Database db = EnterBase(() => Scene.Find<Database>().ships[0].team.weapons = new[] { WeaponType.MachineGun, WeaponType.RepairRobot });
		Level level = Array.Find(EnemyManager.Instance().levels, l => l.mode == GameMode.DailyLevel);
		DailyLevelAnswer(level);
		MenuSystem ui = MenuSystem.Instance();
		Play.Press(ui.readyMenu.bLevel);
		Engine.Step(5);
		Assert.False(ui.waitingPanel.gameObject.activeSelf);
		Assert.True(ui.levelPanel.gameObject.activeSelf);
		Assert.Equal("DAY 5", ui.levelPanel.tDay.text);
		Assert.Equal(level.name, ui.levelPanel.GetCurLevel().name);
		Assert.Equal(level.missionList.Length.ToString(), ConfigHelper.Instance().tMissionCount2.text);
		Play.Press(ui.levelPanel.playBtn);
		// Starting the level spends stamina, leaving 9.
		Assert.Equal(9, db.player.GetStamina());
		Assert.Equal(GameMode.DailyLevel, EnemyManager.Instance().GetCurLevel().mode);

		// A dealt cat dragged onto a seat (drawn 100 above the finger) fights the level to its end.
		Engine.Step(370);
		Engine.SetMouse(Camera.main.WorldToScreenPoint(WeaponManager.Instance().slots[0].transform.position));
		Engine.MouseDown();
		Engine.Step(2);
		// Dropping 100 pixels below the seat on screen puts the cat, drawn 100 above the finger,
		// over the seat.
		Engine.SetMouse(Camera.main.WorldToScreenPoint(InputManager.Instance().equipSlots[0].transform.position) - new Vector3(0, 100, 0));
		Engine.Step(2);
		Engine.MouseUp();
		Engine.Step(1600);
		DailyLevelResultMenu result = GameManager.Instance().dailyLevelResultMenu;
		Assert.True(result.gameObject.activeSelf);
		Assert.All(MissionManager.Instance().GetCurMissions(), m => Assert.True(m.IsClear()));
		int coins = db.player.GetCoins();
		// Coins start at 1500 from the first login reward and reach at least 1800. Fish go from 10
		// to 13.
		Assert.True(coins >= 1800);
		Assert.Equal(13, db.player.GetFish());
		Assert.Equal(coins.ToString(), result.tCoins.text);
		Play.Press(result.bOK);
		Engine.Step(120);
		Assert.Same(ui.readyMenu, ui.curMenu);

		db = Restart();
		Assert.Equal(coins, db.player.GetCoins());
		Assert.Equal(13, db.player.GetFish());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DailyLevelErrorSetsNothingAndClosesTheWait(bool undecodable)
	{
		EnterBase();
		// With no file the fetch gets an error; with LevelData "?" decoding fails. Either way, the
		// wait panel opened by the press closes within 5 frames. No level is set and the request
		// flag is cleared.
		if (undecodable)
			ServerFile("functions/GetDailyLevel.json", new Hashtable { { "result", new Hashtable { { "Day", 5 }, { "LevelData", "?" } } } });
		MenuSystem ui = MenuSystem.Instance();
		Play.Press(ui.readyMenu.bLevel);
		Assert.True(ui.waitingPanel.gameObject.activeSelf);
		Engine.Step(5);
		Assert.False(ui.waitingPanel.gameObject.activeSelf);
		Assert.Null(ui.levelPanel.GetCurLevel());
		Assert.False(ui.levelPanel.playBtn.gameObject.activeSelf);
		Assert.False(ConfigHelper.Instance().requestingLevel);
	}

	[Fact]
	public void DailyRewardGivenOnceADayAndSaved()
	{
		Database db = EnterBase();
		MenuSystem ui = MenuSystem.Instance();
		Assert.True(ui.dailyRewardPanel.gameObject.activeSelf);
		Assert.Equal("Day 1", ui.dailyRewardPanel.tLogonDay.text);
		// Coins already read 1500 while the Day 1 panel is up, and OK only closes it.
		Assert.Equal(1500, db.player.GetCoins());
		Play.Press(ui.dailyRewardPanel.okBtn);
		Assert.False(ui.dailyRewardPanel.gameObject.activeSelf);

		// A restart on the same day shows no panel and leaves coins at 1500.
		db = Restart();
		Assert.Equal(1500, db.player.GetCoins());
		Play.Press(MenuSystem.Instance().titleMenu.gameStartBtn);
		Engine.Step(90);
		Assert.False(MenuSystem.Instance().dailyRewardPanel.gameObject.activeSelf);
		Assert.Equal(1500, db.player.GetCoins());
	}

	// The last reward given so many days ago (at midnight, as the game keeps it), then the base entered.
	static DailyRewardPanel RewardAfter(int days, int lastLevel)
	{
		Restart();
		DailyRewardManager drm = DailyRewardManager.Instance();
		// Both times are set to midnight that many days back. A negative count puts them in the
		// future.
		drm.previousRewardTime = drm.mostRecentRewardGivenTime = DateTime.Today.AddDays(-days);
		drm.currentRewardLevel = lastLevel;
		Play.Press(MenuSystem.Instance().titleMenu.gameStartBtn);
		Engine.Step(90);
		return MenuSystem.Instance().dailyRewardPanel;
	}

	[Fact]
	public void DailyRewardNextDayMissedDaysAndClockSetBack()
	{
		EnterBase();
		// Claimed yesterday at level 1, the panel shows Day 3 and fish reach 15.
		DailyRewardPanel panel = RewardAfter(1, 1);
		Assert.Equal("Day 3", panel.tLogonDay.text);
		Assert.Equal(15, Database.Instance().player.GetFish());

		// Missing days restarts at Day 1 and moves previousRewardTime to today.
		panel = RewardAfter(3, 4);
		Assert.Equal("Day 1", panel.tLogonDay.text);
		Assert.Equal(DateTime.Today, DailyRewardManager.Instance().previousRewardTime);

		// A last reward two days ahead shows no panel and keeps the level at 2.
		panel = RewardAfter(-2, 2);
		Assert.False(panel.gameObject.activeSelf);
		Assert.Equal(2, DailyRewardManager.Instance().currentRewardLevel);
	}

	[Fact]
	public void StaminaRechargesOnePerIntervalUpToMaxAndIsSaved()
	{
		Database db = EnterBase();
		db.SetStamina(5);
		// Due 25 minutes ago, points come at due, due+10 and due+20 with the next at due+30, which
		// fits a 10-minute interval. So stamina goes from 5 to 8.
		DateTime due = DateTime.Now.AddMinutes(-25);
		db.player.nextRechargeTime = due;
		Engine.Step(5);
		Assert.Equal(8, db.player.GetStamina());
		Assert.Equal(due.AddMinutes(30), db.player.nextRechargeTime);

		db = Restart();
		Assert.Equal(8, db.player.GetStamina());
		Assert.Equal(due.AddMinutes(30), db.player.nextRechargeTime);
		// Two hours overdue fills stamina up to maxStamina and no further.
		db.player.nextRechargeTime = DateTime.Now.AddHours(-2);
		Engine.Step(20);
		Assert.Equal(StaminaManager.Instance().maxStamina, db.player.GetStamina());
	}

	[Fact]
	public void PauseSchedulesTheStaminaReminders()
	{
		Database db = EnterBase();
		EtceteraAndroid.cancelAllNotification();
		Engine.Pause(true);
		// In this state, pausing schedules no reminder.
		Assert.Empty(EtceteraAndroid.scheduledNotifications);

		// Four points short, the meter is full at the next noon.
		db.SetStamina(6);
		// The next noon is today's before 12, else tomorrow's (36 hours after midnight).
		DateTime noon = DateTime.Today.AddHours(DateTime.Now.Hour < 12 ? 12 : 36);
		// Points fall at noon-3i, noon-2i, noon-i and noon, so 6 becomes 10 at noon.
		db.player.nextRechargeTime = noon.AddSeconds(-3 * StaminaManager.Instance().staminaRechargeTimeInterval);
		long toNoon = (long)(noon - DateTime.Now).TotalSeconds;
		Engine.Pause(true);
		var notes = EtceteraAndroid.scheduledNotifications;
		// The first reminder is at noon, allowing a few seconds for rounding and the time passed
		// since toNoon was taken.
		Assert.InRange(notes[0].secondsFromNow, toNoon - 2, toNoon + 1);
		// The come-back reminders only when paused in the daytime.
		Assert.Equal(DateTime.Now.Hour > 7 && DateTime.Now.Hour < 22 ? 3 : 1, notes.Count);
		// Resuming clears every scheduled notification.
		Engine.Pause(false);
		Assert.Empty(EtceteraAndroid.scheduledNotifications);
	}

	static void DiscountAnswer(DateTime end)
	{
		// The end time goes as a UTC ISO date object. The offer sells the pack for 5 instead of 10
		// with 3000 coins.
		Hashtable offer = new Hashtable {
			{ "record", new Hashtable { { "endTime", new Hashtable { { "__type", "Date" }, { "iso", end.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") } } } } },
			{ "discount", new Hashtable { { "productCategory", "com.nk.coinspack1" }, { "newPrice", 5 }, { "oldPrice", 10 }, { "amount", 3000 } } } };
		// The offer list is JSON-encoded into the result string, and then encoded again by
		// ServerFile.
		ServerFile("functions/CheckDiscount.json", new Hashtable { { "result", UniParseJSON.JSONHelper.JsonEncode(new ArrayList { offer }) } });
	}

	// The launch check finds an offer on the first coins pack ending then.
	static Database EnterWithDiscount(DateTime end)
	{
		return EnterBase(() => {
			DiscountAnswer(end);
			ProfileManager pm = Scene.Find<ProfileManager>();
			pm.REMOTE_SAVE_DATA_ENABLE = true;
			pm.REMOTE_DISCOUNT_ENABLE = true;
		});
	}

	[Fact]
	public void DiscountShownWithItsCountdown()
	{
		Database db = EnterWithDiscount(DateTime.Now.AddHours(2));
		MenuSystem ui = MenuSystem.Instance();
		// Two hours ahead, the countdown already reads just under 2:00:00 after the entry frames.
		Assert.StartsWith("01:59:", ui.infoMenu.tDiscountRemains.text);
		Assert.Equal("5", ui.discountPanel.tNewPrice.text);
		Assert.Equal("10", ui.discountPanel.tOldPrice.text);
		Play.Press(ui.infoMenu.coinsBtn);
		ShopPack pack = ui.shopPanel.shopItems[4];
		Assert.True(pack.tDiscount.gameObject.activeInHierarchy);
		Play.Press(pack.btn);
		// Pack 4 on discount gives 1500 + 3000 = 4500 coins for 5 of the 10 fish.
		Assert.Equal(4500, db.player.GetCoins());
		Assert.Equal(5, db.player.GetFish());
	}

	[Fact]
	public void ExpiredDiscountIsCleared()
	{
		// An offer that ended a second ago leaves no discount. Pack 4 is back to 2000 coins for 10
		// fish, and the discount button is hidden.
		EnterWithDiscount(DateTime.Now.AddSeconds(-1));
		MenuSystem ui = MenuSystem.Instance();
		Assert.Equal(0, ProfileManager.Instance().getDiscountCount());
		ShopPack pack = ui.shopPanel.shopItems[4];
		Assert.False(pack.tDiscount.gameObject.activeSelf);
		Assert.Equal(2000, pack.coins);
		Assert.Equal(10, pack.payFish);
		Assert.False(ui.readyMenu.discountBtn.gameObject.activeSelf);
	}
}
