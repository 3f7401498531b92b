/*
 * Builds the game's whole scene in code. Build makes one root object per type in roots, loads the
 * XML configs from data/ under root, and seeds the Database, StaminaManager, WeaponManager and
 * TutorialManager with fixed starting values and prefabs. The Build hooks run next, and
 * Engine.FillScene runs with the runtime names left empty. Sibling components and ship boards are
 * added, the Arrange hooks rewire what filling made, and a second FillScene covers the additions.
 * Last, buttons and drag items get colliders, empty clip arrays get a clip, and every panel and
 * menu but the title menu is hidden.
 */
using System;
using System.IO;
using UnityEngine;

// Builds the game's scene as Unity would load it: the root objects, the data the scene holds, then
// the stand-in fills the remaining references. The start program and the tests both use it.
public static partial class Scene
{
	// The scene's singletons (found with Instance()) and the menus MenuSystem holds, one root object each.
	static readonly Type[] roots = {
		typeof(Database), typeof(ProfileManager), typeof(ConfigHelper), typeof(GameManager), typeof(MenuSystem),
		typeof(EnemyManager), typeof(PlayerController), typeof(InputManager), typeof(ScoreManager), typeof(WeaponManager),
		typeof(AudioManager), typeof(CameraController), typeof(CameraFade), typeof(TutorialManager), typeof(MissionManager),
		typeof(DailyMissionManager), typeof(DailyRewardManager), typeof(StaminaManager), typeof(ShopManager),
		typeof(WatchVideoManager), typeof(WatchInterstialManager), typeof(OfferwallManager), typeof(LeaderboardsManager),
		typeof(AIManager), typeof(BugReportManager), typeof(MessageManager), typeof(DataAnalytics), typeof(Account),
		typeof(ComboReinforcementMgr), typeof(TimerController), typeof(AchievementsManager), typeof(GooglePlayServicesMgr),
		typeof(TitleMenu), typeof(InfoMenu), typeof(ReadyMenu), typeof(ReadyPanel), typeof(ShipsMenu), typeof(CatsMenu),
		typeof(ShopPanel), typeof(DailyRewardPanel), typeof(CatSlotMenu), typeof(CatDetailMenu), typeof(WaitingPanel),
		typeof(SharePanel), typeof(DiscountPanel), typeof(DailyLevelPanel), typeof(RemoveAdsPanel),
	};

	// Components that find a sibling with GetComponent: the scene's objects carry both.
	static readonly Type[][] siblings = {
		new[] { typeof(AudioManager), typeof(AudioSource) },
		new[] { typeof(AlphaChange), typeof(exSprite) },
		new[] { typeof(CheckBox), typeof(CustomButton) },
		new[] { typeof(EquipSlot), typeof(DragItem) },
		new[] { typeof(WeaponSlot), typeof(DragItem) },
		new[] { typeof(UIValueBorder), typeof(exSpriteBorder) },
		new[] { typeof(WrapText), typeof(exSpriteFont) },
		new[] { typeof(exClipHelper), typeof(exClipping) },
	};

	// State the game assigns itself at run time: the scene leaves these empty.
	static readonly string[] runtime = {
		"Aim.target", "BarrageLauncherController.target", "BeamGunController.target", "Bullet.target", "CatController.target",
		"DragonBallController.target", "Fang.target", "FireGunController.target", "FrozenGunController.target", "LaserGunController.target",
		"LaserGunController.target0", "MachineGunController.target", "Missle.target", "MissleLauncherController.target", "NurseCat.targetCat",
		"RichCatController.target", "RobotController.target", "InputManager.target", "PlayerController.target", "PlayerController.ship",
		"EnemyManager.mouthTarget", "EquipSlot.weaponObj", "EquipSlot.cat", "MenuSystem.curMenu", "MenuSystem.lastMenu",
		"TutorialManager.curTutorial", "TutorialManager.tSlot", "TutorialManager.wSlot", "TutorialManager.eSlot", "ScreenShotPanel.curTex",
		"SharePanel.shareTexture", "Fang.home", "ShipSkill.button", "DragItem.dragGraphics", "Ship.skill", "Subship.ship",
	};

	// The weapon controller each cat carries, by WeaponType.
	static readonly Type[] catControllers = {
		typeof(BarrageLauncherController), typeof(BeamGunController), typeof(FunnelController), typeof(MachineGunController),
		typeof(MissleLauncherController), typeof(RepairRobotController), typeof(FrozenGunController), typeof(LaserGunController),
		typeof(FireGunController), typeof(NurseCat), typeof(RobotController), typeof(DragonBallController), typeof(PandaController),
		typeof(RepairCatController), typeof(RichCatController), null,
	};

	// The controller each ship item carries, by ShipSkillType.
	static readonly Type[] skillControllers = { typeof(ShieldController), typeof(SlotController), typeof(HealthController), typeof(BoostController), typeof(EnergyController) };

	// Each part of the game adds what its jobs need to the scene: before the stand-in fills it, then after.
	static partial void BuildMenus();
	/// <summary>
	/// A partial method with no body is removed together with its calls, so a part that adds
	/// nothing to the scene can leave its hook out.
	/// </summary>
	static partial void BuildCats();
	static partial void BuildRun();
	static partial void BuildEconomy();
	static partial void BuildServices();
	/// <summary>
	/// The Arrange hooks run after the first fill, so they can reparent objects that filling
	/// created, as ArrangeServices does with the mission count texts.
	/// </summary>
	static partial void ArrangeMenus();
	static partial void ArrangeCats();
	static partial void ArrangeRun();
	static partial void ArrangeEconomy();
	static partial void ArrangeServices();

	public static T Find<T>() where T : UnityEngine.Object
	{
		// With one root object per singleton, this returns that singleton; the `as` cast gives
		// null when no object of type T exists.
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}

	public static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		// Zeroing the local position after parenting puts the child at the parent's origin; the
		// ship boards then set their own offsets.
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	// A prefab: kept out of the scene, Instantiate gives live copies.
	public static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = Engine.MakePrefab(new GameObject(name));
		// Components attach in the order given, so for a cat CatController comes before its weapon
		// controller.
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	static void Touchable(GameObject go, string tag)
	{
		go.tag = tag;
		go.layer = 8;
		// A collider the object already has is kept; otherwise a 100 by 100 box, 10 deep, becomes
		// the touch area.
		if (go.GetComponent(typeof(Collider)) == null) (go.AddComponent(typeof(BoxCollider)) as BoxCollider).size = new Vector3(100, 100, 10);
	}

	// The folder holding data/ (the checkout's root), found upward from the program.
	public static string root = FindRoot();

	static string FindRoot()
	{
		// The working directory is searched before the program's folder, each walking up parent by
		// parent; the first folder holding data/strings.csv wins.
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				if (File.Exists(Path.Combine(dir.FullName, "data", "strings.csv"))) return dir.FullName;
		// With no match the working directory is used, and Load's File.ReadAllText throws if data/
		// is not under it.
		return Directory.GetCurrentDirectory();
	}

	public static Type GameType(string name)
	{
		// The game's assembly is searched before the engine's; the result is null when neither
		// defines the name, which must include any namespace.
		return typeof(Database).Assembly.GetType(name) ?? typeof(Engine).Assembly.GetType(name);
	}

	static T Load<T>(string file)
	{
		return (T)XmlSaver.DeserializeObject(File.ReadAllText(Path.Combine(root, "data", file)), typeof(T));
	}

	// Builds the scene; it wakes at the first Engine.Step.
	public static void Build(string saveDir)
	{
		Engine.Clear();
		Directory.CreateDirectory(saveDir);
		// Saves and the server store both go under saveDir, which is created first, so each build
		// can have its own folder.
		Application.persistentDataPath = saveDir;
		// ParseClass, which Account uses for cloud save, gets saveDir/server as its store folder.
		ParseClass.storeFolder = Path.Combine(saveDir, "server");
		GameObject camera = new GameObject("Main Camera");
		// The MainCamera tag is what Unity's Camera.main looks up.
		camera.tag = "MainCamera";
		camera.AddComponent(typeof(Camera));
		// Each object is named after its type.
		foreach (Type type in roots) new GameObject(type.Name).AddComponent(type);

		ConfigHelper ch = Find<ConfigHelper>();
		ch.shipConfig = Load<ShipConfig>("ShipConfig.xml");
		ch.catConfig = Load<CatConfig>("CatConfig.xml");
		ch.missionConfig = Load<MissionConfig>("MissionConfig.xml");
		ch.dailyMissionConfig = Load<DailyMissionConfig>("DailyMissionConfig.xml");
		ch.enemyConfig = Load<EnemyConfig>("EnemyConfig.xml");
		ch.rewardConfig = Load<RewardConfig>("RewardConfig.xml");
		ch.shopConfig = Load<ShopConfig>("ShopConfig.xml");
		EnemyManager em = Find<EnemyManager>();
		// Only the levels list of Levels.xml is kept.
		em.levels = Load<LevelSaveData>("Levels.xml").levels;

		Database db = Find<Database>();
		// One entry per tutorial stage, as many as the eight flows made below.
		db.tutorials = new[] { 1, 1, 1, 1, 1, 1, 1, 1 };
		db.player = new PlayerData { coins = 1000, fish = 10, stamina = 10, curShip = 100000 };
		StaminaManager sta = Find<StaminaManager>();
		// The player starts at full stamina: 10 of a maximum of 10.
		sta.maxStamina = 10;
		sta.staminaRechargeTimeInterval = 600;
		db.ships = new ShipData[ch.shipConfig.configData.Length];
		for (int i = 0; i < db.ships.Length; i++)
		{
			// Only the first ship is bought and the rest start locked. Each ship gets as many cat
			// slots as its config's cats count, all empty.
			ShipData ship = new ShipData { id = ch.shipConfig.configData[i].id, speed = 300, itemState = i == 0 ? ItemState.Bought : ItemState.Locked, team = new CatTeam() };
			ship.catsAndSubShips = new ShipData.CatAndSubShip[ch.shipConfig.configData[i].cats];
			ship.team.weapons = new WeaponType[ship.catsAndSubShips.Length];
			for (int j = 0; j < ship.catsAndSubShips.Length; j++)
			{
				// Subships cycle by slot through the first three SubshipType values: slots 0, 1, 2
				// and 3 get 0, 1, 2 and 0.
				ship.catsAndSubShips[j] = new ShipData.CatAndSubShip { cat = WeaponType.None, subShip = (SubshipType)(j % 3) };
				ship.team.weapons[j] = WeaponType.None;
			}
			// Prefabs are named Ship1, Ship2 and so on from the index, the same names the ship
			// boards give their entries.
			ship.prefab = Prefab("Ship" + (i + 1), typeof(Ship));
			db.ships[i] = ship;
		}
		db.shipSkills = new ShipSkillData[5];
		// Skill i is ShipSkillType i and carries skillControllers[i]; all five start bought.
		for (int i = 0; i < db.shipSkills.Length; i++)
			db.shipSkills[i] = new ShipSkillData { type = (ShipSkillType)i, itemState = ItemState.Bought, skillObj = Prefab(((ShipSkillType)i).ToString(), typeof(ShipSkill), skillControllers[i]) };
		db.bonusRecords = new UpdateBonusRecord[0];
		// Three subship prefabs, as many as the values the slots cycle through above.
		db.subshipPrefab = new[] { Prefab("WeaponSubship", typeof(Subship)), Prefab("RepairSubship", typeof(Subship)), Prefab("GoldSubship", typeof(Subship)) };
		db.levelExp = new int[20];
		db.levelBonus = new LevelBonus[20];
		for (int i = 0; i < 20; i++)
		{
			// For 0-based level i, the experience is 500*(i+1) and the bonus is 500*i coins, plus
			// 10 fish when i%5 is 4. For example, i=4 gives 2500 experience, 2000 coins and 10
			// fish.
			db.levelExp[i] = 500 * (i + 1);
			db.levelBonus[i] = new LevelBonus { coins = 500 * i, fish = i % 5 == 4 ? 10 : 0 };
		}

		WeaponManager wm = Find<WeaponManager>();
		wm.catMaxLevel = 10;
		wm.catLife = 30;
		// One weapon per catControllers entry, its index cast to WeaponType. The last entry is
		// null, so that weapon's prefab carries CatController alone.
		wm.weapons = new Weapon[catControllers.Length];
		for (int i = 0; i < wm.weapons.Length; i++)
		{
			WeaponType type = (WeaponType)i;
			// MachineGun and RepairRobot are bought from the start; every other weapon is on sale.
			bool starter = type == WeaponType.MachineGun || type == WeaponType.RepairRobot;
			// The favourite food cycles by index through the first three CatFood values.
			wm.weapons[i] = new Weapon { name = type.ToString(), index = i, type = type, level = "0", favourite = (CatFood)(i % 3),
				itemState = starter ? ItemState.Bought : ItemState.OnSale, moodPoint = 0.5f,
				prefab = catControllers[i] == null ? Prefab(type.ToString(), typeof(CatController)) : Prefab(type.ToString(), typeof(CatController), catControllers[i]) };
		}

		TutorialManager tm = Find<TutorialManager>();
		// The flow types are listed in TutorialStage order; each flow object is named after its
		// stage and parented to the TutorialManager.
		Type[] flows = { typeof(TutorialFlow), typeof(TutorialMenuFlow), typeof(TutorialMenuFlow), typeof(TutorialMenuFlow),
			typeof(TutorialMenuFlow), typeof(TutorialFlow), typeof(TutorialDeparture), typeof(TutorialSelectNewCat) };
		tm.flows = new TutorialFlow[flows.Length];
		for (int i = 0; i < flows.Length; i++)
		{
			GameObject flow = new GameObject(((TutorialStage)i).ToString());
			flow.transform.parent = tm.transform;
			tm.flows[i] = flow.AddComponent(flows[i]) as TutorialFlow;
		}

		// The Build hooks run before any filling, so what they add is filled in the first pass.
		BuildMenus();
		BuildCats();
		BuildRun();
		BuildEconomy();
		BuildServices();

		// Fields named here stay null through both fills.
		Engine.leaveEmpty = new System.Collections.Generic.HashSet<string>(runtime);
		Engine.FillScene();
		// After the first fill, each component listed first in a siblings pair gets its partner on
		// the same object when it lacks one; for example, an AudioManager gets an AudioSource.
		foreach (Type[] pair in siblings)
			foreach (Component c in Engine.AllComponents(pair[0]))
				if (c.GetComponent(pair[1]) == null) c.gameObject.AddComponent(pair[1]);
		foreach (ShipBoard board in Engine.AllComponents(typeof(ShipBoard)))
		{
			// The ships stand side by side: the board scrolls sideways and snaps wherever the finger lifts.
			board.direction = ScrollingDirection.Horizontal;
			board.callRelease = true;
			// One ShipInfo per ship under the board's target, 500 apart along x: Ship1 at 0, Ship2
			// at 500.
			board.ships = new ShipInfo[db.ships.Length];
			for (int i = 0; i < db.ships.Length; i++)
			{
				board.ships[i] = Child(board.target, "Ship" + (i + 1)).AddComponent(typeof(ShipInfo)) as ShipInfo;
				board.ships[i].id = db.ships[i].id;
				board.ships[i].transform.localPosition = new Vector3(500 * i, 0, 0);
			}
			// A ShipSelectBoard also keeps the same array as allShips.
			if (board is ShipSelectBoard select) select.allShips = board.ships;
		}
		ArrangeMenus();
		ArrangeCats();
		ArrangeRun();
		ArrangeEconomy();
		ArrangeServices();
		// This second fill covers what the ship boards and the Arrange hooks added.
		Engine.FillScene();
		// Buttons and drag handles are found by InputManager's ray cast: a collider on layer 8 with their tag.
		foreach (Component c in Engine.AllComponents(typeof(CustomButton))) Touchable(c.gameObject, "CustomButton");
		foreach (Component c in Engine.AllComponents(typeof(DragItem))) Touchable(c.gameObject, "DragItem");
		// Every public AudioClip[] field left empty gets one AudioClip, so code that picks a clip
		// from it finds one.
		foreach (Component c in Engine.AllComponents(typeof(MonoBehaviour)))
			foreach (System.Reflection.FieldInfo f in c.GetType().GetFields())
				if (f.FieldType == typeof(AudioClip[]) && ((AudioClip[])f.GetValue(c)).Length == 0)
					f.SetValue(c, new[] { new AudioClip() });
		CameraController cc = Find<CameraController>();
		// The camera's places by Menu: the run starts at the origin; the base and the title show their menus.
		cc.menuPos = new[] { new GameObject(Menu.Game.ToString()).transform, Find<ReadyMenu>().cameraTarget, Find<TitleMenu>().cameraTarget };
		// The base lies behind its popups' fades.
		Find<ReadyMenu>().transform.position = new Vector3(0, 0, 10);
		WatchInterstialManager wim = Find<WatchInterstialManager>();
		// The plugin object that filling put in facebookPluginGO gets an AudienceNetworkPlugin
		// component.
		wim.facebookPluginGO.AddComponent(typeof(AudienceNetworkPlugin));
		// Popups and menus wait hidden until they are shown; the title menu shows itself.
		foreach (Component c in Engine.AllComponents(typeof(BasePanel))) c.gameObject.SetActive(false);
		// Deactivates every GameMenu except TitleMenu.
		foreach (Component c in Engine.AllComponents(typeof(GameMenu))) c.gameObject.SetActive(c is TitleMenu);
		// The in-game menu object that MenuSystem holds starts hidden as well.
		Find<MenuSystem>().inGameMenu.SetActive(false);
	}
}
