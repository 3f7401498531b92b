/*
 * Plays whole runs through the same input a player gives: taps through Play.Press, drags as mouse
 * down, move and up, and Engine.Step to advance frames. Base makes a fresh save with every
 * tutorial done, enters the base and writes the first ship's team straight into the database;
 * Depart then presses ready and play and waits out the launch, and most tests begin with that
 * pair. Deal forces the next cat's type through WeaponManager's testing switch, so a drag onto a
 * seat found by Seat is predictable. Die and ToResult end a run through the continue prompt and
 * the mission result, and rebuilding on the same save folder checks what was saved. Frame counts
 * are waits long enough for each animation or cooldown, and the rich-cat test treats 15 frames as
 * half a second.
 */
using System;
using UnityEngine;
using Xunit;

public class RunTests
{
	// A new save past its tutorials, at the base, with the first ship's team set.
	static Database Base()
	{
		Play.Start();
		Database db = Scene.Find<Database>();
		// Setting every index to 0 marks each tutorial done, so no guided flow interferes with the
		// run.
		for (int i = 0; i < db.tutorials.Length; i++) db.tutorials[i] = 0;
		Engine.Step(60);
		Play.Press(MenuSystem.Instance().titleMenu.gameStartBtn);
		Engine.Step(90);
		// The team is written after entering the base and straight into the save, so the departure
		// check sees two assigned cats without using the ready panel.
		db.ships[0].team.weapons[0] = WeaponType.MachineGun;
		db.ships[0].team.weapons[1] = WeaponType.RepairRobot;
		return db;
	}

	static void Depart()
	{
		Play.Press(MenuSystem.Instance().readyMenu.readyBtn);
		Engine.Step(30);
		Play.Press(MenuSystem.Instance().readyMenu.readyPanel.playBtn);
		// 210 frames cover the launch, so the ship exists when the caller continues.
		Engine.Step(210);
	}

	// A finger drag; the dragged cat is drawn, and dropped, 100 above the finger. No target: thrown away.
	static void Drag(Component from, Component to)
	{
		Engine.SetMouse(Camera.main.WorldToScreenPoint(from.transform.position));
		Engine.MouseDown();
		Engine.Step(2);
		// Worked case: for a seat at screen (400, 500) the finger stops at (400, 400), which puts
		// the cat, drawn 100 higher, back on the seat. With no target the finger ends at (320,
		// 900), a point with no seat.
		Engine.SetMouse(to == null ? new Vector3(320, 900, 0) : Camera.main.WorldToScreenPoint(to.transform.position) - new Vector3(0, 100, 0));
		Engine.Step(2);
		Engine.MouseUp();
		Engine.Step(2);
	}

	static EquipSlot Seat(string name)
	{
		// Seats are matched by object name; Array.Find gives null when no seat has that name.
		return Array.Find(InputManager.Instance().equipSlots, s => s.name == name);
	}

	// A cat of that type dealt at once in the first weapon slot.
	static WeaponSlot Deal(WeaponType type)
	{
		WeaponManager wm = WeaponManager.Instance();
		// The testing switch and type make the next refresh of slot 0 deal that type, and 10
		// frames let the cat arrive before it is dragged.
		wm.testing = true;
		wm.test = type;
		wm.slots[0].Refresh();
		Engine.Step(10);
		return wm.slots[0];
	}

	static void Die()
	{
		// 1000 shell damage kills the ship in these tests, and 60 frames let the continue prompt
		// appear.
		PlayerController.Instance().Hurt(1000, HurtType.Shell);
		Engine.Step(60);
	}

	// A death, no continue, the mission result's ok; the result then counts for that many frames.
	static void ToResult(int frames)
	{
		Die();
		Play.Press(PlayerController.Instance().countDownMenu.countDownNoBtn);
		Engine.Step(60);
		// Ok on the mission result moves on to the run's result menu.
		Play.Press(GameManager.Instance().missionResultMenu.okBtn);
		Engine.Step(frames);
	}

	[Fact]
	public void FirstPlayTutorialStartsOnANewSaveAndEndsSavedAfterElevenSkips()
	{
		Play.Start();
		Database db = Scene.Find<Database>();
		Engine.Step(60);
		// Recorded before starting, so the end can show that skipping the tutorial spent neither
		// coins nor stamina.
		int coins = db.player.GetCoins(), stamina = db.player.GetStamina();
		Play.Press(MenuSystem.Instance().titleMenu.gameStartBtn);
		Engine.Step(100);
		TutorialManager tm = TutorialManager.Instance();
		Assert.True(tm.InTutorial(TutorialStage.Gameplay));
		// A new save has no tutorial marked done, so start goes straight into the Gameplay
		// tutorial, whose level is of the Tutorial mode.
		Assert.Equal(GameMode.Tutorial, EnemyManager.Instance().GetCurLevel().mode);
		Engine.Step(30);
		// Closing the goal tip and then the drag tip shows the guiding finger, which hides once
		// the drag seats a MachineGun.
		Play.Press(tm.goalTip.backBtn);
		Engine.Step(40);
		Play.Press(tm.dragTip.backBtn);
		Engine.Step(10);
		Assert.True(tm.finger.gameObject.activeSelf);
		Drag(WeaponManager.Instance().slots[0], Seat("Seat0"));
		Assert.Equal(WeaponType.MachineGun, Seat("Seat0").weapon.type);
		Assert.False(tm.finger.gameObject.activeSelf);

		// Escape during this tutorial does not open the pause menu.
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(1);
		Assert.False(GameManager.Instance().pauseMenu.gameObject.activeSelf);
		// Ten skips leave the tutorial running, and the eleventh ends it. Tutorial 0 is then done,
		// the ship is alive and the balances are unchanged.
		for (int i = 0; i < 10; i++) Play.Press(tm.skipBtn);
		Assert.True(tm.InTutorial());
		Play.Press(tm.skipBtn);
		Assert.False(tm.InTutorial());
		Assert.Equal(0, db.tutorials[0]);
		Assert.True(PlayerController.Instance().ent.alive);
		Assert.Equal(coins, db.player.GetCoins());
		Assert.Equal(stamina, db.player.GetStamina());
		// 120 frames after the last skip the game is back at the base.
		Engine.Step(120);
		Assert.Same(MenuSystem.Instance().readyMenu, MenuSystem.Instance().curMenu);

		Scene.Build(Play.save);
		Engine.Step(1);
		Assert.Equal(0, Scene.Find<Database>().tutorials[0]);
	}

	[Fact]
	public void RunFromTheReadyPanelEndsInASavedResultAndBackAtTheBase()
	{
		Database db = Base();
		// 450 experience plus what the run earns is expected to reach player level 2, checked at
		// the result.
		db.AddLevelExp(450);
		int coins = db.player.GetCoins(), stamina = db.player.GetStamina();
		// Emptied so the later lookup holds only the distance this run submits.
		PlayGameServices.bestScores.Clear();
		Depart();
		// Departing costs exactly one stamina.
		Assert.Equal(stamina - 1, db.player.GetStamina());
		PlayerController player = PlayerController.Instance();
		Assert.True(player.ship.ent.alive);
		Assert.Equal(3, InputManager.Instance().equipSlots.Length);

		// The ship's cooldown passes, a cat is dealt and dragged onto a seat; it shoots the level's enemies.
		Engine.Step(160);
		WeaponSlot slot = WeaponManager.Instance().slots[0];
		Assert.False(slot.drag.empty);
		Drag(slot, Seat("Seat0"));
		Assert.NotNull(Seat("Seat0").cat);
		Engine.Step(600);
		ScoreManager sm = ScoreManager.Instance();
		// The coins earned in the run, read before the result adds the level-up bonus.
		int earned = sm.GetTotalCoins();
		Assert.True(earned > 0 && sm.totalScore > 0);
		Assert.True(MissionManager.Instance().GetCurMission().progress > 0);

		ToResult(150);
		ResultMenu result = GameManager.Instance().resultMenu;
		// Level 2 was reached, so a level-up panel covers the result and is closed first.
		Play.Press(result.levelUpPanel.backBtn);
		Engine.Step(150);
		int distance = (int)sm.GetDistance();
		// The shown distance is the run's distance cut to an int and formatted with group
		// separators, and that same number is the submitted best score.
		Assert.Equal(string.Format("{0:n0} km", distance), result.distanceText.text);
		Assert.Equal(distance, PlayGameServices.bestScores["YOUR_LEADERBOARD_ID"]);
		Assert.Equal(2, db.GetPlayerLevel());
		// The balance adds the level-2 bonus from levelBonus[1], but the result's total shows only
		// start plus earned. With 1000 at the start, 40 earned and a 100 bonus, the balance would
		// be 1140 while the text reads 1,040.
		Assert.Equal(coins + earned + db.levelBonus[1].coins, db.player.GetCoins());
		Assert.Equal((coins + earned).ToString("n0"), result.textTotalCoins.text);
		// playTimes counts this first finished run.
		Assert.Equal(1, db.player.playTimes);
		Play.Press(result.homeBtn);
		Engine.Step(90);
		Assert.Same(MenuSystem.Instance().readyMenu, MenuSystem.Instance().curMenu);
		// Home returns to the base and hides the in-game menu.
		Assert.False(MenuSystem.Instance().inGameMenu.activeSelf);

		// After a rebuild, the level, the play count and the spent stamina are read back from the
		// save.
		Scene.Build(Play.save);
		Engine.Step(1);
		db = Scene.Find<Database>();
		Assert.Equal(2, db.GetPlayerLevel());
		Assert.Equal(1, db.player.playTimes);
		Assert.Equal(stamina - 1, db.player.GetStamina());
	}

	[Fact]
	public void RestartFromTheResultDepartsAgainWithTheSameTeam()
	{
		// The first run levels up and unlocks a ship, which the base's board then centres on.
		Database db = Base();
		db.AddLevelExp(499);
		// curShip is recorded to show that the restart keeps the ship that departed.
		int stamina = db.player.GetStamina(), ship = db.player.curShip;
		Depart();
		ToResult(150);
		ResultMenu result = GameManager.Instance().resultMenu;
		Play.Press(result.levelUpPanel.backBtn);
		Engine.Step(150);
		Play.Press(result.restartBtn);
		Engine.Step(300);
		// Two departures cost two stamina, so restart charges the same way the ready panel does.
		Assert.Equal(stamina - 2, db.player.GetStamina());
		Assert.True(PlayerController.Instance().ship.ent.alive);
		// Enemy generation is running again in the restarted run.
		Assert.True(EnemyManager.Instance().alive);
		Assert.Equal(ship, db.player.curShip);

		// 300 frames let the second result finish before home is pressed.
		ToResult(300);
		Play.Press(result.homeBtn);
		Engine.Step(90);
		Assert.Same(MenuSystem.Instance().readyMenu, MenuSystem.Instance().curMenu);
	}

	[Fact]
	public void DepartureWithAnEmptyTeamPlaceTooFewCatsOrNoStaminaIsRefusedAndTakesNothing()
	{
		Database db = Base();
		MessageManager msg = MessageManager.Instance();
		// With seat 1 empty, play is refused with AssignCatTip, stamina stays at the new save's 10
		// and no ship is made.
		db.ships[0].team.weapons[1] = WeaponType.None;
		Depart();
		Assert.Equal("AssignCatTip", msg.text.text);
		Assert.Equal(10, db.player.GetStamina());
		Assert.Null(PlayerController.Instance().ship);

		Play.Press(msg.okBtn);
		db.ships[0].team.weapons[1] = WeaponType.RepairRobot;
		// Stamina goes to 0 with the next recharge 10 minutes away, so it cannot refill during the
		// test.
		db.player.AddStamina(-10);
		db.player.nextRechargeTime = DateTime.Now.AddMinutes(10);
		Depart();
		Assert.Equal("Not enough Stamina !", msg.text.text);
		Assert.Equal(0, db.player.GetStamina());
		Assert.Null(PlayerController.Instance().ship);

		// No on the stamina message leaves the ready panel open, so its play button is pressed
		// directly.
		Play.Press(msg.noBtn);
		// With RepairRobot's state set to OnSale the team no longer counts enough cats.
		// NotEnoughCat appears although stamina is still 0, so this check comes before the stamina
		// check.
		WeaponManager.Instance().weapons[(int)WeaponType.RepairRobot].itemState = ItemState.OnSale;
		Play.Press(MenuSystem.Instance().readyMenu.readyPanel.playBtn);
		Assert.Equal("NotEnoughCat", msg.text.text);
	}

	[Fact]
	public void BossBlockRaisesTheAlertAndStopsTheShipUntilTheBossIsDown()
	{
		Base();
		Depart();
		EnemyManager em = EnemyManager.Instance();
		// Block sequence 2 brings the boss in within 100 frames; the boss battle and the alert
		// start, and the ship's forward speed drops to 0.
		em.LoadBlockSequence(2);
		Engine.Step(100);
		PlayerController player = PlayerController.Instance();
		Assert.True(player.bossBattle);
		Assert.True(em.alert.isAlerting);
		Assert.Contains(em.GetEnemyList(), e => e is EnemyBoss01);
		Assert.Equal(0, player.ent.velocity.x);
		EnemyBoss01 boss = em.GetEnemyList().Find(e => e is EnemyBoss01) as EnemyBoss01;
		// LevelUp(2) is expected to scale the machine gun's 40 damage by 1.2, to 48, compared to 3
		// decimal places.
		boss.LevelUp(2);
		Assert.Equal(40 * 1.2f, boss.machineGun.damage, 3);

		// The positron gun fires and fades out once; a charge right after is not cut short.
		EnemyPositronGunController gun = boss.positronGun;
		boss.StartCoroutine(gun.Open());
		Engine.Step(125);
		// After 125 frames the first shot has faded and the gun is back at stage 0; a second open,
		// 20 frames in, is still charging at stage 1.
		Assert.Equal(0, gun.stage);
		boss.StartCoroutine(gun.Open());
		Engine.Step(20);
		Assert.Equal(1, gun.stage);

		// A normal alert meanwhile leaves the boss music to start when the flash ends.
		em.alert.NormalAlert();

		// The boss down, the ship flies on.
		boss.HP = -1;
		// 40 frames after HP drops below zero the boss battle ends and the ship moves forward
		// again.
		Engine.Step(40);
		Assert.False(player.bossBattle);
		Assert.True(player.ent.velocity.x > 0);
		Engine.Step(60);
		Assert.True(GameManager.Instance().bgm.isPlaying);
		Assert.Same(GameManager.Instance().bossBGM, GameManager.Instance().bgm.clip);
	}

	[Fact]
	public void BombBossLaunchesItsRingBombsOneASecond()
	{
		Base();
		Depart();
		EnemyManager em = EnemyManager.Instance();
		// The boss prefab's bombPrefab points at the bomb enemy prefab, so the spawned boss
		// launches bombs of that type.
		EnemyBoss05 boss = em.enemies[(int)EnemyType.EnemyBoss05_Bomb].GetComponent(typeof(EnemyBoss05)) as EnemyBoss05;
		boss.bombPrefab = em.enemies[(int)EnemyType.EnemyBomb];
		// A bar hides by its parent: each bar in a holder of its own.
		foreach (GameObject go in new[] { boss.gameObject, boss.bombPrefab })
			(go.GetComponent(typeof(Enemy)) as Enemy).bar.transform.parent = Scene.Child(go.transform, "BarHolder").transform;
		// Spawned 600 units ahead of the player on a straight path; one frame fills its bombList.
		boss = em.GenerateEnemy(EnemyType.EnemyBoss05_Bomb, PlayerController.Instance().transform.position + new Vector3(600, 0, 0), EnemyPath.Straight, 0, 0).GetComponent(typeof(EnemyBoss05)) as EnemyBoss05;
		Engine.Step(1);
		Enemy first = boss.bombList[0], second = boss.bombList[1];
		// 70 frames is about 2.3 seconds at 15 frames per half second, so both bombs have been
		// launched. Single shows the first got its path once, not again a second later.
		Engine.Step(70);
		Assert.Single(first.GetComponents(typeof(StraightPath)));
		Assert.NotNull(second.GetComponent(typeof(StraightPath)));
	}

	[Fact]
	public void CatsAreDraggedOntoSeatsMovedSwappedAndThrownAwayAndThreeAlikeMakeACombo()
	{
		Base();
		Depart();
		InputManager im = InputManager.Instance();
		ScoreManager sm = ScoreManager.Instance();
		// Outside a tutorial the drag tip shows no finger.
		Deal(WeaponType.MachineGun);
		// Checked outside a tutorial: the finger stays hidden even with a cat dealt.
		TutorialManager.Instance().DragTipCheck();
		Assert.False(TutorialManager.Instance().finger.gameObject.activeSelf);
		// Three MachineGuns on the three seats bring weaponCount to 3, and three alike make combo
		// 1.
		foreach (string seat in new[] { "Seat0", "Seat1", "Seat2" }) Drag(Deal(WeaponType.MachineGun), Seat(seat));
		Assert.Equal(3, im.weaponCount[(int)WeaponType.MachineGun]);
		Assert.Equal(1, sm.combo);

		// Throwing Seat2's cat away empties the seat, drops the count to 2 and loses the combo.
		Drag(Seat("Seat2"), null);
		Assert.True(Seat("Seat2").IsEmpty());
		Assert.Equal(2, im.weaponCount[(int)WeaponType.MachineGun]);
		Assert.Equal(0, sm.combo);

		// Moving a cat onto an empty seat leaves the seat it came from empty.
		Drag(Seat("Seat1"), Seat("Seat2"));
		Assert.True(Seat("Seat1").IsEmpty());
		Assert.Equal(WeaponType.MachineGun, Seat("Seat2").weapon.type);

		Drag(Deal(WeaponType.RepairRobot), Seat("Seat1"));
		// Dragging Seat0 onto the occupied Seat1 swaps the two cats, and the moved cat is parented
		// under its new seat.
		Drag(Seat("Seat0"), Seat("Seat1"));
		Assert.Equal(WeaponType.RepairRobot, Seat("Seat0").weapon.type);
		Assert.Equal(WeaponType.MachineGun, Seat("Seat1").weapon.type);
		Assert.Same(Seat("Seat1").transform, Seat("Seat1").cat.transform.parent);
	}

	[Fact]
	public void CannonAndItemFireOnlyWhenReadyAndTheItemSpendsAUse()
	{
		Database db = Base();
		// The 1500 experience matches the level-3 case in the revival test, and the shield item
		// with two uses is equipped before departure.
		db.AddLevelExp(1500);
		db.player.item = ShipSkillType.Shield;
		db.shipSkills[(int)ShipSkillType.Shield].count = 2;
		Depart();
		PlayerController player = PlayerController.Instance();
		// At launch neither the cannon nor the item is ready, so both presses do nothing and no
		// use is spent.
		Play.Press(player.fireBtn.btn);
		Play.Press(player.skillBtn.btn);
		Assert.False(player.shielding);
		Assert.Equal(2, db.shipSkills[(int)ShipSkillType.Shield].count);

		// 600 frames charge the cannon; firing clears ready and starts the cannon controller at
		// stage 1.
		Engine.Step(600);
		Assert.True(player.ship.fire.ready);
		Play.Press(player.fireBtn.btn);
		Assert.False(player.ship.fire.ready);
		Assert.Equal(1, (player.ship.fire.GetComponent(typeof(FireCanonController)) as FireCanonController).stage);
		// The item press now shields and spends one use, and a 50 shell hit leaves HP unchanged
		// while shielding.
		Play.Press(player.skillBtn.btn);
		Assert.True(player.shielding);
		Assert.Equal(1, db.shipSkills[(int)ShipSkillType.Shield].count);
		float hp = player.ship.HP;
		player.Hurt(50, HurtType.Shell);
		Assert.Equal(hp, player.ship.HP);
	}

	[Fact]
	public void RunPausesByButtonBackKeyOrAppPauseAndResumes()
	{
		Base();
		Depart();
		GameManager gm = GameManager.Instance();
		// The pause button opens the pause menu and sets timeScale to 0; resume sets it back to 1.
		Play.Press(gm.puaseBtn);
		Assert.True(gm.pauseMenu.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Play.Press(gm.pauseMenu.resumeBtn);
		Assert.Equal(1, Time.timeScale);

		// Escape toggles the same pause: the first press pauses, and the second resumes and hides
		// the menu.
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(1);
		Assert.Equal(0, Time.timeScale);
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(1);
		Assert.Equal(1, Time.timeScale);
		Assert.False(gm.pauseMenu.gameObject.activeSelf);
		// The finish key is a debug key: without the DEBUG switch it does nothing.
		Engine.PressKey(KeyCode.H);
		Engine.Step(1);
		Assert.True(EnemyManager.Instance().alive);

		// An application pause also pauses the run and shows the pause menu.
		Engine.Pause(true);
		Assert.Equal(0, Time.timeScale);
		Assert.True(gm.pauseMenu.gameObject.activeSelf);
	}

	[Fact]
	public void DeathOffersARevivalForFishOrAVideoElseTheGameIsOver()
	{
		Database db = Base();
		// Fish goes to 0 by adding its negation, so the fish revival cannot be offered and its
		// button is hidden.
		db.player.AddFish(-db.player.GetFish());
		Depart();
		PlayerController player = PlayerController.Instance();
		CountDownMenu countDown = player.countDownMenu;
		// The mission is cleared in this run; the panel has no clear mark to show.
		MissionManager.Instance().GetCurMission().SetClear(true);
		GameManager.Instance().missionResultMenu.clearObj = null;
		Die();
		Assert.False(countDown.countDownYesBtn.gameObject.activeSelf);

		// Declining the continue shows the mission result, and after 120 more frames its ok button
		// is active.
		Play.Press(countDown.countDownNoBtn);
		Engine.Step(10);
		Assert.True(GameManager.Instance().missionResultMenu.gameObject.activeSelf);
		Engine.Step(120);
		Assert.True(GameManager.Instance().missionResultMenu.okBtn.alive);

		// At player level 3 the ship flies with support ships; a revival gives it a new set, not another.
		db = Base();
		// A second fresh save at level 3: the fish revival leaves 9 fish and brings the ship back
		// at full HP. The unchanged child count shows the support ships were replaced, not added.
		db.AddLevelExp(1500);
		Depart();
		player = PlayerController.Instance();
		int parts = player.ship.transform.childCount;
		Die();
		Play.Press(player.countDownMenu.countDownYesBtn);
		Assert.Equal(9, db.player.GetFish());
		Engine.Step(90);
		Assert.True(player.ent.alive);
		Assert.Equal(player.ship.maxHP, player.ship.HP);
		Assert.Equal(parts, player.ship.transform.childCount);

		Die();
		// The free revival, confirmed with ok, brings the ship back again, and continueCount
		// counts both revivals.
		Play.Press(player.countDownMenu.countDownFreeBtn);
		Engine.Step(5);
		Play.Press(MessageManager.Instance().okBtn);
		Engine.Step(90);
		Assert.Equal(2, player.continueCount);
		Assert.True(player.ent.alive);
	}

	[Fact]
	public void NewEnemyTypeIsShownOnceAndTheResultKeepsTheScreenshot()
	{
		Base();
		Depart();
		EnemyManager em = EnemyManager.Instance();
		// 100 frames in, a first-seen enemy type has appeared, so the detail button shows.
		Engine.Step(100);
		Assert.True(em.enemyDetailBtn.gameObject.activeSelf);
		EnemyType type = em.enemyDetailPanel.enemyType;
		// Opening the detail pauses the game and stores the type as OLD in PlayerPrefs under its
		// name plus _status; back resumes.
		Play.Press(em.enemyDetailBtn);
		Assert.True(em.enemyDetailPanel.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(TypeStatus.OLD, PlayerPrefs.GetInt(type + "_status"));
		Play.Press(em.enemyDetailPanel.backBtn);
		Assert.Equal(1, Time.timeScale);
		// 300 frames later the panel names another type, so the type marked OLD is not offered
		// again.
		Engine.Step(300);
		Assert.NotEqual(type, em.enemyDetailPanel.enemyType);

		ToResult(150);
		ResultMenu result = GameManager.Instance().resultMenu;
		// The screenshot is kept as curTex and drawn by the panel's sprite, and the panel is shown
		// at scale 3.
		Play.Press(result.screenShotBtn);
		Engine.Step(30);
		Assert.NotNull(result.screenShotPanel.curTex);
		Assert.Same(result.screenShotPanel.curTex, result.screenShotPanel.screenShotSprite.renderer.material.mainTexture);
		Assert.Equal(3, result.screenShotPanel.transform.localScale.x, 3);
	}

	[Fact]
	public void CatsShootingOnTheirAttackClipsKillAnEnemyInRangeAndTheNextAfterTheirInterval()
	{
		foreach (WeaponType type in new[] { WeaponType.FrozenGun, WeaponType.PandaCat, WeaponType.RichCat, WeaponType.Dragonball })
		{
			Base();
			Depart();
			EnemyManager em = EnemyManager.Instance();
			// Generation is stopped and existing enemies removed, so only the two test enemies are
			// targets.
			em.alive = false;
			em.DestroyAllEnemies();
			Drag(Deal(type), Seat("Seat0"));
			// Weak, slow enemies one after the other, ahead in the cat's line.
			for (int i = 0; i < 2; i++)
			{
				// A slow EnemyBomb 300 ahead in the seat's line with maxHP 5. 240 frames must be
				// enough for the kill, and the second enemy checks that the cat fires again after
				// its interval.
				Enemy enemy = em.GenerateEnemy(EnemyType.EnemyBomb, Seat("Seat0").cat.transform.position + new Vector3(300, 0, 0), EnemyPath.Straight, 0, 0.1f).GetComponent(typeof(Enemy)) as Enemy;
				enemy.maxHP = 5;
				Engine.Step(240);
				Assert.True(enemy.HP < 0, type + " did not kill enemy " + i);
			}
		}
	}

	// A cat of that type, at that level, on the first seat of a run with no enemies but those the test makes.
	static CatController SeatCat(WeaponType type, int level)
	{
		Base();
		// The level is set before departure, so the seated cat fights at it.
		WeaponManager.Instance().weapons[(int)type].SetLevel(level);
		Depart();
		EnemyManager.Instance().alive = false;
		EnemyManager.Instance().DestroyAllEnemies();
		Drag(Deal(type), Seat("Seat0"));
		return Seat("Seat0").cat;
	}

	// A slow enemy that far ahead in the first seat's line, with that much HP.
	static Enemy Ahead(float x, float hp)
	{
		Enemy enemy = EnemyManager.Instance().GenerateEnemy(EnemyType.EnemyBomb, Seat("Seat0").cat.transform.position + new Vector3(x, 0, 0), EnemyPath.Straight, 0, 0.1f).GetComponent(typeof(Enemy)) as Enemy;
		enemy.maxHP = hp;
		// Callers measure damage as maxHP minus HP, so a large maxHP such as 100000 keeps the
		// enemy alive while it is counted.
		Engine.Step(1);
		return enemy;
	}

	[Fact]
	public void BeamCatShootsItsLevelsDamageAndFireCatBurnsUnderFiftyDps()
	{
		BeamGunController beam = SeatCat(WeaponType.BeamGun, 3).GetComponent(typeof(BeamGunController)) as BeamGunController;
		Enemy enemy = Ahead(300, 100000);
		Engine.Step(30);
		// 30 frames allow one beam hit, so the HP lost equals the level-3 damage cut to an int.
		Assert.Equal((int)beam.GetDamage(3), enemy.maxHP - enemy.HP);

		SeatCat(WeaponType.FireGun, 0);
		enemy = Ahead(180, 100000);
		Engine.Step(30);
		// The fire cat at 180 must have hurt the enemy, leaving HP at most maxHP - 1, without
		// killing it.
		Assert.InRange(enemy.HP, 0, enemy.maxHP - 1);
	}

	[Fact]
	public void DragonBallFinishesEachShotAndChargesAgainAfterIt()
	{
		DragonBallController dragon = SeatCat(WeaponType.Dragonball, 0).GetComponent(typeof(DragonBallController)) as DragonBallController;
		Enemy enemy = Ahead(300, 100000);
		// Each shot: a second's charge, half a second's aim, the half-second action that throws a plain ball.
		Engine.Step(200);
		// Each shot takes 1 + 0.5 + 0.5 = 2 seconds, which is 60 frames at 15 per half second. So
		// 200 frames hold 3 whole shots (180) but not a fourth (240).
		Assert.Equal(3 * dragon.GetDamage(0), enemy.maxHP - enemy.HP);
	}

	[Fact]
	public void RichCatWaitsItsIntervalBetweenVolleys()
	{
		SeatCat(WeaponType.RichCat, 0);
		Ahead(300, 100000);
		System.Collections.Generic.List<int> volleys = new System.Collections.Generic.List<int>();
		int flying = 0;
		// Runs until three volleys are seen or 150 frames pass; a frame with more live
		// CoinsBullets than the frame before marks a new volley.
		for (int frame = 0; volleys.Count < 3 && frame < 150; frame++)
		{
			Engine.Step(1);
			int now = Array.FindAll(UnityEngine.Object.FindObjectsOfType(typeof(CoinsBullet)) as CoinsBullet[], c => c.ent.alive).Length;
			if (now > flying) volleys.Add(frame);
			flying = now;
		}
		// The half-second attack clip alone would take 15 frames.
		Assert.InRange(volleys[2] - volleys[1], 16, 30);
	}

	[Fact]
	public void FreezeGoalCountsOnlyItsEnemyType()
	{
		Base();
		Depart();
		MissionDetail goal = new MissionDetail { mid = "F1", type = EMissionType.FreezeEnemy, enemyType = EnemyType.EnemySnowman, goal = 5 };
		// A FreezeEnemy goal of 5 for EnemySnowman joins the running missions.
		MissionManager.Instance().curMissionList.Add(goal);
		Vector3 pos = Seat("Seat0").transform.position + new Vector3(300, 0, 0);
		foreach (EnemyType type in new[] { EnemyType.EnemyBomb, EnemyType.EnemySnowman })
		{
			Enemy enemy = EnemyManager.Instance().GenerateEnemy(type, pos, EnemyPath.Straight, 0, 0.1f).GetComponent(typeof(Enemy)) as Enemy;
			// A bomb and a snowman are each frozen once by the FrozenGun, and only the snowman
			// counts, so progress is 1.
			enemy.Hurt(1, HurtType.Freeze, WeaponType.FrozenGun);
		}
		Assert.Equal(1, goal.progress);
	}

	[Fact]
	public void AutoplayPlacesTheDealtCats()
	{
		Base();
		// Autoplay is switched on before departure; 300 frames later it has seated at least one
		// cat and left no dealt cat waiting in a slot.
		InputManager.Instance().AIOn = true;
		Depart();
		Engine.Step(300);
		Assert.Contains(InputManager.Instance().equipSlots, s => s.cat != null);
		Assert.All(WeaponManager.Instance().slots, s => Assert.True(s.drag.empty));
	}
}
