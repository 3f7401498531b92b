/*
 * Exercises the online services against a server kept as JSON files under the save folder, and
 * checks the console output of services that only log. Store writes those records, Copy and
 * Encrypted build config payloads through XmlSaver, Saved reads the local save back, and Log
 * captures console output around an action. Base here builds no scene, so each test calls
 * Play.Start first and may set flags on the scene's components before the first frames. Rebuilding
 * on the same folder shows what a sync or a save left on disk and on the server.
 */
using System;
using System.Collections;
using System.IO;
using UniParseJSON;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	// An object of a class on the Parse stand-in's server.
	static void Store(string cls, string name, params string[] fields)
	{
		Hashtable h = new Hashtable();
		// Fields alternate key and value, so "Key", "CatVersion" becomes one entry; an odd count
		// would index past the end.
		for (int i = 0; i < fields.Length; i += 2) h[fields[i]] = fields[i + 1];
		// Each record is a file named after the object, under server/classes/<class> in the save
		// folder.
		string dir = Path.Combine(Play.save, "server", "classes", cls);
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, name + ".json"), JSONHelper.JsonEncode(h));
	}

	static T Copy<T>(T obj)
	{
		// A deep copy by an XML round trip, so edits to the copy leave the scene's config
		// unchanged.
		return (T)XmlSaver.DeserializeObject(XmlSaver.SerializeObject(obj, typeof(T)), typeof(T));
	}

	static string Encrypted<T>(T obj)
	{
		// The form of a server Data field: the serialized XML passed through XmlSaver.Encrypt.
		return XmlSaver.Encrypt(XmlSaver.SerializeObject(obj, typeof(T)));
	}

	// Wakes the scene with every tutorial done (on a new save) and enters the base menu.
	static void Base()
	{
		int[] tutorials = Scene.Find<Database>().tutorials;
		for (int i = 0; i < tutorials.Length; i++) tutorials[i] = 0;
		Engine.Step(30);
		Play.Press(MenuSystem.Instance().titleMenu.gameStartBtn);
		Engine.Step(60);
	}

	static GameData Saved()
	{
		return (GameData)XmlSaver.DeserializeObject(XmlSaver.LoadXML(Path.Combine(Play.save, "naughtykitties2.png.tmp")), typeof(GameData));
	}

	static string Log(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		// finally restores the console even when the action throws, so later tests still write to
		// the real output.
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	[Fact]
	public void SyncButtonDownloadsNewerConfigAndLevelUsedOnNextStart()
	{
		Play.Start();
		CatConfig cats = Copy(Scene.Find<ConfigHelper>().catConfig);
		cats.version = 2;
		cats.configData[0].levelup[0].levelupCost.coins = 333;
		Level level = Copy(Scene.Find<EnemyManager>().levels[0]);
		level.version = 2;
		level.name = "Stage1b";
		// Server configs at version 2 carry a cost of 333 and a renamed level, and GameVars
		// announces those versions. LevelConfigVersion maps each level key to its version as a
		// JSON object.
		Store("GameConfig", "cats", "Key", "CatVersion", "Version", "2", "Data", Encrypted(cats));
		Store("LevelDataNew", "level0", "LevelIndex", "0", "Data", Encrypted(level));
		Store("GameVars", "version", "Key", "GameVersion", "Value", "6");
		Store("GameVars", "cats", "Key", "CatVersion", "Value", "2");
		Store("GameVars", "levels", "Key", "LevelConfigVersion", "Value", "{\"Level0\":2}");
		Base();
		// The sync button applies them at once and shows GameUpdateTip; after a rebuild the same
		// values and message come back from disk.
		Play.Press(MenuSystem.Instance().readyMenu.synBtn);
		Engine.Step(10);
		Assert.Equal(333, WeaponManager.Instance().weapons[0].levelup[0].levelupCost.coins);
		Assert.Equal("Stage1b", EnemyManager.Instance().levels[0].name);
		Assert.Equal("GameUpdateTip", MessageManager.Instance().text.text);

		Scene.Build(Play.save);
		Engine.Step(5);
		Assert.Equal(2, ConfigHelper.Instance().catConfig.version);
		Assert.Equal(333, WeaponManager.Instance().weapons[0].levelup[0].levelupCost.coins);
		Assert.Equal("Stage1b", EnemyManager.Instance().levels[0].name);
		Assert.Equal("GameUpdateTip", MessageManager.Instance().text.text);
	}

	[Fact]
	public void LaunchSyncKeepsOlderOrBrokenDataOut()
	{
		Play.Start();
		ConfigHelper ch = Scene.Find<ConfigHelper>();
		CatConfig older = Copy(ch.catConfig);
		older.version = 0;
		older.configData[0].levelup[0].levelupCost.coins = 1;
		// A local cat config file at version 0 with a cost of 1, older than the server's version
		// 1.
		XmlSaver.CreateXML(Path.Combine(Play.save, "nat.dat"), XmlSaver.SerializeObject(older, typeof(CatConfig)));
		Store("GameVars", "version", "Key", "GameVersion", "Value", "5");
		Store("GameVars", "cats", "Key", "CatVersion", "Value", "1");
		Store("GameVars", "missions", "Key", "MissionVersion", "Value", "2");
		// The server claims missions at version 2, but its Data is not a config.
		Store("GameConfig", "missions", "Key", "MissionVersion", "Version", "2", "Data", "not a config");
		// Set before the frames run, so this launch syncs.
		ch.synServer = true;
		Engine.Step(10);
		// The cat config stays at 1 with cost 300, so the older local file was not used. Missions
		// stay at 1, no mat.dat is written and no message box appears.
		Assert.Equal(1, ch.catConfig.version);
		Assert.Equal(300, WeaponManager.Instance().weapons[0].levelup[0].levelupCost.coins);
		Assert.Equal(1, ch.missionConfig.version);
		Assert.False(File.Exists(Path.Combine(Play.save, "mat.dat")));
		Assert.False(MessageManager.Instance().box.activeSelf);
	}

	[Fact]
	public void RatingPromptAtItsPlayCountsUntilRated()
	{
		Play.Start();
		Base();
		PlayerPrefs.SetString("app_url", "market://game");
		Database db = Database.Instance();
		MessageManager mm = MessageManager.Instance();
		ReadyMenu ready = MenuSystem.Instance().readyMenu;
		// At each play count the ready menu is hidden and shown again, as after a run. Counts 5, 8
		// and 21 prompt and 6 and 22 do not; later leaves the player unrated.
		foreach (int plays in new[] { 5, 6, 8, 21, 22 })
		{
			db.player.playTimes = plays;
			// Back at the base after a run, which hid the ready menu.
			ready.HideMenu();
			ready.ShowMenu();
			Assert.Equal(plays != 6 && plays != 22, mm.box.activeSelf);
			if (mm.box.activeSelf) Play.Press(mm.laterBtn);
		}
		// 13 prompts again, and no in that box writes rated to the save, so at 31 nothing is
		// asked.
		db.player.playTimes = 13;
		ready.HideMenu();
		ready.ShowMenu();
		Assert.Equal("RATE_THE_APP", mm.title.text);
		Play.Press(mm.noBtn);
		Assert.True(Saved().playerData.rated);
		db.player.playTimes = 31;
		ready.HideMenu();
		ready.ShowMenu();
		Assert.False(mm.box.activeSelf);
	}

	[Fact]
	public void BackAtBaseShowsInterstitialTheWeightsPick()
	{
		Play.Start();
		Base();
		MenuSystem ui = MenuSystem.Instance();
		WatchInterstialManager ads = WatchInterstialManager.Instance();
		string log = Log(() => {
			// Weights 0, 0, 1 and then 1, 0, 0 make each return show a different network's
			// interstitial, and both appear in the captured log.
			ads.SetInterstitialParameters(0, 0, 1);
			// Back from the cats menu: its slide leaves it as the last menu and shows the ready menu.
			ui.lastMenu = ui.catsMenu;
			ui.readyMenu.ShowMenu();
			ads.SetInterstitialParameters(1, 0, 0);
			ui.lastMenu = ui.catsMenu;
			ui.readyMenu.ShowMenu();
		});
		Assert.Contains("Audience Network ad shown: YOUR_FB_RESULTMENU_PLACEMENT_ID", log);
		Assert.Contains("Chartboost interstitial shown: BaseMenu", log);
	}

	[Fact]
	public void NoInterstitialInTutorialOrAfterAPurchase()
	{
		Play.Start();
		Scene.Find<Database>().tutorials[0] = 0;
		Engine.Step(30);
		Play.Press(MenuSystem.Instance().titleMenu.gameStartBtn);
		Engine.Step(60);
		MenuSystem ui = MenuSystem.Instance();
		Assert.True(TutorialManager.Instance().InTutorial());
		// A running tutorial blocks the interstitial even on a return from the cats menu.
		ui.lastMenu = ui.catsMenu;
		Assert.DoesNotContain("shown", Log(ui.readyMenu.ShowMenu));

		Play.Start();
		Base();
		// A finished purchase record, saved and reloaded by the rebuild, blocks interstitials at
		// the base.
		ShopManager.Instance().transactions.Add(new TransactionRecord { state = TransactionState.Done, fish = 60 });
		Database.Instance().Save();
		Scene.Build(Play.save);
		Engine.Step(30);
		Play.Press(MenuSystem.Instance().titleMenu.gameStartBtn);
		Engine.Step(60);
		ui = MenuSystem.Instance();
		ui.lastMenu = ui.catsMenu;
		Assert.DoesNotContain("shown", Log(ui.readyMenu.ShowMenu));
	}

	// First launch with the cloud save on puts this save on the server; then another device changes it there.
	static MessageManager LaunchWithRemoteSave(int remoteCoins)
	{
		Play.Start();
		// Enabled before the first frames, so the launch syncs and uploads this save.
		Scene.Find<ProfileManager>().REMOTE_SAVE_DATA_ENABLE = true;
		Engine.Step(10);
		Assert.True(Account.Instance().isSyncDone);
		string record = Directory.GetFiles(Path.Combine(Play.save, "server", "classes", "PlayerData"))[0];
		Hashtable h = (Hashtable)JSONHelper.JsonDecode(File.ReadAllText(record));
		// The new save holds 1000 coins, so that exact element is rewritten to the remote amount,
		// as another device's save would be.
		h["saveData"] = ((string)h["saveData"]).Replace("<coins>1000</coins>", "<coins>" + remoteCoins + "</coins>");
		File.WriteAllText(record, JSONHelper.JsonEncode(h));
		// The relaunch with cloud save on finds the server copy differing from the local one.
		Scene.Build(Play.save);
		Scene.Find<ProfileManager>().REMOTE_SAVE_DATA_ENABLE = true;
		Engine.Step(10);
		return MessageManager.Instance();
	}

	static string ServerSave()
	{
		string record = Directory.GetFiles(Path.Combine(Play.save, "server", "classes", "PlayerData"))[0];
		return (string)((Hashtable)JSONHelper.JsonDecode(File.ReadAllText(record)))["saveData"];
	}

	[Fact]
	public void CloudSaveConflictKeepsTheChosenSave()
	{
		MessageManager mm = LaunchWithRemoteSave(5000);
		// The conflict box names the remote amount; pressing no, yes and yes picks the server
		// copy, which becomes the local balance and is saved.
		Assert.Equal("SaveConflictTitle", mm.title.text);
		Assert.Contains("5000 coins", mm.text.text);
		Play.Press(mm.noBtn);
		Play.Press(mm.yesBtn);
		Play.Press(mm.yesBtn);
		Assert.True(Account.Instance().isSyncDone);
		Assert.Equal(5000, Database.Instance().player.GetCoins());
		Assert.Equal(5000, Saved().playerData.coins);
	}

	[Fact]
	public void CloudSaveLocalChoiceUploadsAndNoAsksAgain()
	{
		MessageManager mm = LaunchWithRemoteSave(5000);
		// Saving while the conflict is open does not upload, so the server keeps 5000.
		Database.Instance().Save();
		Engine.Step(2);
		Assert.Contains("<coins>5000</coins>", ServerSave());
		string conflict = mm.text.text;
		// Yes and then no return to the same conflict question.
		Play.Press(mm.yesBtn);
		Play.Press(mm.noBtn);
		Assert.Equal(conflict, mm.text.text);
		// Three yeses keep the local 1000 and upload it.
		Play.Press(mm.yesBtn);
		Play.Press(mm.yesBtn);
		Play.Press(mm.yesBtn);
		Engine.Step(2);
		Assert.Equal(1000, Database.Instance().player.GetCoins());
		Assert.Contains("<coins>1000</coins>", ServerSave());

		// The server's copy is the one last synced: no question, this device's save goes up.
		Database.Instance().AddCoins(5);
		Database.Instance().Save();
		Scene.Build(Play.save);
		Scene.Find<ProfileManager>().REMOTE_SAVE_DATA_ENABLE = true;
		Engine.Step(10);
		Assert.True(Account.Instance().isSyncDone);
		Assert.False(MessageManager.Instance().box.activeSelf);
		Assert.Contains("<coins>1005</coins>", ServerSave());
	}

	[Fact]
	public void LeaderboardShowsSubmittedScoreAndClearedMissionUnlocksAchievement()
	{
		Play.Start();
		// The services' static state is set and cleared first, since it outlives each scene.
		PlayGameServices.signedIn = true;
		PlayGameServices.bestScores.Clear();
		PlayGameServices.unlockedAchievements.Clear();
		Engine.Step(30);
		TitleMenu title = MenuSystem.Instance().titleMenu;
		Play.Press(title.googlePlayButton);
		Engine.Step(5);
		// A submitted 1234 shows in the leaderboard log.
		LeaderboardsManager.Instance().SubmitScore(1234);
		Engine.Step(1);
		Assert.Contains("YOUR_LEADERBOARD_ID: 1234", Log(() => Play.Press(title.leaderboardBtn)));
		MissionManager mm = MissionManager.Instance();
		// Clearing the current mission unlocks achievement 0, and the achievement view then
		// reports one unlocked.
		mm.ClearMission(mm.missionList[mm.curMissionIndex]);
		Assert.Contains("YOUR_ACHIEVEMENT_ID_0", PlayGameServices.unlockedAchievements);
		Assert.Contains("1 unlocked", Log(() => Play.Press(title.achievementBtn)));
	}

	[Fact]
	public void NotSignedInOnlyAuthenticates()
	{
		Play.Start();
		PlayGameServices.signedIn = false;
		PlayGameServices.unlockedAchievements.Clear();
		Engine.Step(30);
		MissionManager mm = MissionManager.Instance();
		// Signed out, clearing a mission unlocks nothing, and the achievement button only signs in
		// without showing anything.
		mm.ClearMission(mm.missionList[mm.curMissionIndex]);
		Assert.Empty(PlayGameServices.unlockedAchievements);
		TitleMenu title = MenuSystem.Instance().titleMenu;
		Play.Press(title.googlePlayButton);
		Engine.Step(5);
		string log = Log(() => Play.Press(title.achievementBtn));
		Assert.Contains("signed in", log);
		Assert.DoesNotContain("shown", log);
		Assert.True(PlayGameServices.isSignedIn());
	}

	[Fact]
	public void ErrorLoggedShowsOoopsBoxAndCheatGivesFishExpStamina()
	{
		Play.Start();
		// With the bug report manager disabled, the handler's error shows as an Ooops box whose
		// text starts with the message and a line break.
		Scene.Find<BugReportManager>().enabled = false;
		Base();
		ConfigHelper.Instance().completionHandler("refused", null);
		MessageManager mm = MessageManager.Instance();
		Assert.Equal("Ooops", mm.title.text);
		Assert.StartsWith("refused\n", mm.text.text);
		Play.Press(mm.okBtn);
		Database db = Database.Instance();
		PlayerData before = db.player.Decode();
		// The cheat is expected to add 110 fish (100 + 10) and 100 stamina and to reach player
		// level 6, with the fish written to the save at once.
		Play.Press(MenuSystem.Instance().readyMenu.cheatBtn);
		Assert.Equal(before.fish + 100 + 10, db.player.GetFish());
		Assert.Equal(before.stamina + 100, db.player.GetStamina());
		Assert.Equal(6, db.GetPlayerLevel());
		Assert.Equal(db.player.GetFish(), Saved().playerData.fish);
	}

	[Fact]
	public void BugReportKeepsExceptionsOnly()
	{
		Play.Start();
		Engine.Step(5);
		// Of a logged error and a logged exception, only the exception becomes a report, holding
		// its class and message, and no box opens.
		Debug.LogError("refused");
		Debug.LogException(new InvalidOperationException("no save"));
		BugReportData report = Assert.Single(BugReportManager.Instance().bugReport.reports);
		Assert.Equal("InvalidOperationException", report.errorClass);
		Assert.Equal("no save", report.errorMessage);
		Assert.False(MessageManager.Instance().box.activeSelf);
	}
}
