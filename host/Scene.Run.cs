using System;
using UnityEngine;

// The run's part of the scene: the camera rig and the in-game HUD, the player, the ships' parts, the weapon
// slots, the enemies, the cats' weapons, the end-of-run panels.
public static partial class Scene
{
	// The enemy class each EnemyType's prefab carries (Enemy where the type has none of its own).
	static readonly Type[] enemyClasses = {
		typeof(EnemyBomb), typeof(EnemyBoss01), typeof(Enemy), typeof(EnemyMG), typeof(EnemyJetpack), typeof(EnemyBomber),
		typeof(Enemy), typeof(Enemy), typeof(EnemyBoss05), typeof(Enemy), typeof(Enemy), typeof(Enemy), typeof(EnemyMG), typeof(Enemy),
		typeof(EnemyBoss02), typeof(EnemyBoss03), typeof(EnemyBoss04), typeof(Enemy), typeof(Enemy), typeof(Enemy), typeof(Enemy),
	};

	// World layout (the camera shows 640 x 960 around its centre): the camera looks 200 ahead of the
	// player; enemies come from 1200 ahead and can be hit within 1000.
	const float cameraLead = 200, enemyStart = 1200, enemyReach = 1000;

	static partial void BuildRun()
	{
		CameraController cc = Find<CameraController>();

		// The camera controller sits on the main camera (found through it); the in-game HUD moves with it.
		UnityEngine.Object.DestroyImmediate(Camera.main.gameObject);
		cc.gameObject.AddComponent(typeof(Camera));
		cc.gameObject.tag = "MainCamera";
		cc.myTransform = cc.transform;
		MenuSystem ms = Find<MenuSystem>();
		ms.inGameMenu = Child(cc.transform, "InGameMenu");
		Transform hud = ms.inGameMenu.transform;

		// The end-of-run panels, one each for all who show them.
		foreach (Type type in new[] { typeof(ResultMenu), typeof(MissionPanel), typeof(CountDownMenu) }) new GameObject(type.Name).AddComponent(type);
		Find<ResultMenu>().gameObject.SetActive(false);
		GameManager gm = Find<GameManager>();
		gm.countDownMenu = Find<CountDownMenu>().gameObject;
		gm.puaseBtn = HudButton(hud, "PauseButton", 260, 420);
		// The pause menu shows the current mission on a board of its own.
		gm.pauseMenu = Child(hud, "PauseMenu").AddComponent(typeof(PauseMenu)) as PauseMenu;
		gm.pauseMenu.missionPanel = Child(gm.pauseMenu.transform, "MissionPanel").AddComponent(typeof(MissionPanel)) as MissionPanel;
		gm.pauseMenu.gameObject.SetActive(false);

		// The player: its body moves it, the camera follows a point ahead of it, the enemies come from ahead.
		PlayerController pc = Find<PlayerController>();
		pc.myTransform = pc.transform;
		pc.ent = pc.gameObject.AddComponent(typeof(Entity)) as Entity;
		pc.cameraTarget = Child(pc.transform, "CameraTarget").transform;
		pc.cameraTarget.localPosition = new Vector3(cameraLead, 0, 0);
		cc.playerTarget = pc.cameraTarget;
		pc.countDownInterval = 5;
		pc.fireBtn = Child(hud, "FireButton").AddComponent(typeof(SkillButton)) as SkillButton;
		pc.fireBtn.transform.localPosition = new Vector3(240, -220, 0);
		pc.skillBtn = Child(hud, "SkillButton").AddComponent(typeof(SkillButton)) as SkillButton;
		pc.skillBtn.transform.localPosition = new Vector3(240, -100, 0);
		pc.rechargeBtn = HudButton(hud, "RechargeButton", 120, -100);
		pc.rechargeBtn.gameObject.SetActive(false);
		EnemyManager em = Find<EnemyManager>();
		em.startDist = enemyReach;

		// Four cat dispensers along the bottom of the screen.
		WeaponManager wm = Find<WeaponManager>();
		wm.slots = new WeaponSlot[4];
		for (int i = 0; i < wm.slots.Length; i++)
		{
			GameObject go = Child(hud, "WeaponSlot" + i);
			go.transform.localPosition = new Vector3(-240 + 160 * i, -380, 0);
			wm.slots[i] = go.AddComponent(typeof(WeaponSlot)) as WeaponSlot;
			wm.slots[i].drag = go.AddComponent(typeof(DragItem)) as DragItem;
		}
		Find<InputManager>().weaponCount = new int[wm.weapons.Length];
		TutorialManager tm = Find<TutorialManager>();
		tm.slots = wm.slots;
		tm.skillButton = pc.fireBtn.gameObject;
		tm.pauseButton = gm.puaseBtn;
		tm.skipBtn = HudButton(hud, "SkipButton", 260, 300);
		// The pointing finger shows only while the tutorial points at something.
		tm.finger = Child(hud, "Finger").AddComponent(typeof(exSprite)) as exSprite;
		tm.finger.gameObject.SetActive(false);

		for (int i = 0; i < Find<Database>().ships.Length; i++) BuildRunShip(Find<Database>().ships[i]);
		foreach (Weapon w in wm.weapons) BuildRunCat(w, wm.catMaxLevel);

		// Enemies by type: a body, a collider tagged "Enemy" on the tap layer.
		em.enemies = new GameObject[enemyClasses.Length];
		for (int i = 0; i < em.enemies.Length; i++) em.enemies[i] = EnemyPrefab((EnemyType)i, enemyClasses[i]);
		em.customPath = new CollisionLine[9];
		for (int i = 0; i < em.customPath.Length; i++)
		{
			em.customPath[i] = Child(em.transform, "Path" + i).AddComponent(typeof(CollisionLine)) as CollisionLine;
			em.customPath[i].nodes = new System.Collections.Generic.List<Vector3> { Vector3.zero, new Vector3(-300, 100 * (i % 3 - 1), 0), new Vector3(-600, 0, 0), new Vector3(-900, -100 * (i % 3 - 1), 0) };
		}
		BuildBoss01(em.enemies[(int)EnemyType.EnemyBoss01], em);
		foreach (GameObject e in em.enemies)
			if (e.GetComponent(typeof(EnemyMG)) is EnemyMG gunner) gunner.machineGun = EnemyGun(e.transform, "MachineGun", 1);

		// The run items: each uses its ship skill's count; the shield stops enemy shots.
		foreach (ShipSkillData data in Find<Database>().shipSkills)
		{
			ShipSkill skill = data.skillObj.GetComponent(typeof(ShipSkill)) as ShipSkill;
			skill.consume = true;
			skill.shipSkill = data.type;
			OwnParts(data.skillObj);
		}
		ShieldController shield = Find<Database>().shipSkills[(int)ShipSkillType.Shield].skillObj.GetComponent(typeof(ShieldController)) as ShieldController;
		shield.shield = Child(shield.transform, "Shield").AddComponent(typeof(exSprite)) as exSprite;
		shield.shield.tag = "Shield";
		BoxCollider field = shield.shield.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
		field.isTrigger = true;
		field.size = new Vector3(300, 300, 10);
		(Find<Database>().shipSkills[(int)ShipSkillType.Energy].skillObj.GetComponent(typeof(EnergyController)) as EnergyController).heartPrefab = Prefab("Heart");
		ScoreManager sm = Find<ScoreManager>();
		sm.flagMan = OwnParts(Prefab("FlagMan", typeof(FlagMan), typeof(Entity)));
		sm.bunesShip = EnemyPrefab(EnemyType.BunesShip, typeof(Enemy));
	}

	// Fields naming a part the object itself carries (an enemy's body, a weapon's cat) point at it.
	static GameObject OwnParts(GameObject go)
	{
		foreach (Component c in go.GetComponents(typeof(MonoBehaviour)))
			foreach (System.Reflection.FieldInfo f in c.GetType().GetFields())
				if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Transform) && f.GetValue(c) == null && !Array.Exists(runtime, r => r == f.DeclaringType.Name + "." + f.Name)
					&& go.GetComponent(f.FieldType) != null)
					f.SetValue(c, go.GetComponent(f.FieldType));
		return go;
	}

	static CustomButton HudButton(Transform parent, string name, float x, float y)
	{
		GameObject go = Child(parent, name);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go.AddComponent(typeof(CustomButton)) as CustomButton;
	}

	static GameObject EnemyPrefab(EnemyType type, Type enemyClass)
	{
		GameObject go = Prefab(type.ToString(), enemyClass, typeof(Entity), typeof(BoxCollider));
		(go.GetComponent(typeof(Enemy)) as Enemy).boss = enemyClass.Name.StartsWith("EnemyBoss0");
		go.tag = "Enemy";
		go.layer = 8;
		BoxCollider box = go.GetComponent(typeof(BoxCollider)) as BoxCollider;
		box.isTrigger = true;
		box.size = new Vector3(80, 80, 10);
		(go.GetComponent(typeof(Enemy)) as Enemy).type = type;
		return OwnParts(go);
	}

	// A ship: its body and collider (tagged "Player", found by the enemies' guns), the wreck's explosions,
	// the cannon, the gun seats (one more than its team; the first row of seats opens late in the
	// tutorial), the subship and combo ship places.
	static void BuildRunShip(ShipData data)
	{
		GameObject go = data.prefab;
		go.tag = "Player";
		go.AddComponent(typeof(Entity));
		BoxCollider box = go.AddComponent(typeof(BoxCollider)) as BoxCollider;
		box.isTrigger = true;
		box.size = new Vector3(120, 80, 10);
		Ship ship = go.GetComponent(typeof(Ship)) as Ship;
		ship.explosion = Child(go.transform, "Explosion").AddComponent(typeof(ExplosionGenerator)) as ExplosionGenerator;
		ship.explosion.gameObject.SetActive(false);

		GameObject cannon = Child(go.transform, "Cannon");
		ship.fire = cannon.AddComponent(typeof(ShipSkill)) as ShipSkill;
		FireCanonController canon = cannon.AddComponent(typeof(FireCanonController)) as FireCanonController;
		canon.skill = ship.fire;
		canon.ship = go;
		canon.baseInterval = 20;
		canon.baseDamage = 300;
		canon.baseFireInterval = 2;
		canon.baseRangeWidth = 10;
		canon.baseRangeLength = 50;
		canon.fire = Child(cannon.transform, "Fire").AddComponent(typeof(FireExplosion)) as FireExplosion;
		canon.fire.flag = WeaponFlag.Player;
		BoxCollider flame = canon.fire.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
		flame.isTrigger = true;
		flame.center = new Vector3(500, 0, 0);
		flame.size = new Vector3(1000, 300, 10);

		Transform row = Child(go.transform, "SeatRow").transform;
		Transform front = Child(go.transform, "FrontSeat").transform;
		int seats = data.catsAndSubShips.Length + 1;
		for (int i = 0; i < seats; i++)
		{
			GameObject seat = Child(i == 0 ? front : row, "Seat" + i);
			seat.transform.localPosition = new Vector3(0, 130 * ((i + 1) / 2) * (i % 2 == 0 ? -1 : 1), 0);
			EquipSlot slot = seat.AddComponent(typeof(EquipSlot)) as EquipSlot;
			slot.drag = seat.AddComponent(typeof(DragItem)) as DragItem;
		}

		ship.subshipInfos = new SubshipInfo[data.catsAndSubShips.Length];
		for (int i = 0; i < ship.subshipInfos.Length; i++)
		{
			SecondaryShipPos pos = Child(go.transform, "SubshipPos" + i).AddComponent(typeof(SecondaryShipPos)) as SecondaryShipPos;
			pos.transform.localPosition = new Vector3(-150, 120 * (i - 1), 0);
			ship.subshipInfos[i] = new SubshipInfo { type = data.catsAndSubShips[i].subShip, posInfo = pos };
		}
		ship.comboshipPos = Child(go.transform, "ComboShipPos").AddComponent(typeof(SecondaryShipPos)) as SecondaryShipPos;
		ship.comboshipPos.transform.localPosition = new Vector3(-100, -250, 0);
		ship.comboShip = Child(go.transform, "ComboShip").AddComponent(typeof(ComboShip)) as ComboShip;
		ship.comboShip.gameObject.SetActive(false);
		OwnParts(go);
	}

	// A cat: its weapon finds enemies through a trigger sphere; the body shown while it is dragged.
	static void BuildRunCat(Weapon w, int maxLevel)
	{
		GameObject go = w.prefab;
		CatController cat = go.GetComponent(typeof(CatController)) as CatController;
		TriggerRange(go, 900);
		// A cat has a body: shots fly home to it, a tap finds it.
		go.AddComponent(typeof(Entity));
		cat.deadBody = Prefab(w.name + "Body", typeof(DragCat));
		OwnParts(go);
		// Shots come from a muzzle; the prefab of each level's shot.
		Transform muzzle = Child(go.transform, "Muzzle").transform;
		muzzle.localPosition = new Vector3(30, 0, 0);
		Component[] parts = go.GetComponents(typeof(MonoBehaviour));
		switch (parts.Length > 1 ? parts[1] : null)
		{
			case MachineGunController mg:
				mg.baseInterval = 0.2f;
				mg.bulletSpeed = 1500;
				mg.bullet = BulletPrefab();
				mg.bulletObjs = Levels(mg.bullet, maxLevel);
				mg.gun = Child(go.transform, "Gun").transform;
				mg.bulletTransform = Child(mg.gun, "Muzzle").transform;
				mg.bulletTransform.localPosition = new Vector3(0, 30, 0);
				break;
			case BarrageLauncherController bl:
				bl.baseInterval = 3;
				bl.barrageSpeed = 800;
				bl.barrage = Shot("Barrage", typeof(Barrage));
				bl.barrageObjs = Levels(bl.barrage, maxLevel);
				break;
			case BeamGunController bg:
				bg.baseInterval = 1.5f;
				bg.beam = Child(go.transform, "Beam").AddComponent(typeof(Beam)) as Beam;
				BoxCollider ray = bg.beam.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
				ray.isTrigger = true;
				ray.center = new Vector3(450, 0, 0);
				ray.size = new Vector3(900, 40, 10);
				bg.beam.gameObject.SetActive(false);
				break;
			case FunnelController fc:
				fc.fang = Shot("Fang", typeof(Fang));
				fc.fangObjs = Levels(fc.fang, maxLevel);
				break;
			case MissleLauncherController ml:
				ml.baseInterval = 1;
				ml.missleTransform = muzzle;
				ml.missle = MisslePrefab();
				ml.missleObjs = Levels(ml.missle, maxLevel);
				break;
			case FrozenGunController fg:
				fg.baseInterval = 6;
				fg.baseRange = 150;
				fg.missleTransform = muzzle;
				fg.fireIntervalFactor = 1;
				fg.baseExpDamage = 5;
				fg.forzenShell = Shot("FrozenShell", typeof(FrozenShell));
				fg.frozenShellObj = Levels(fg.forzenShell, maxLevel);
				// The shell bursts into a freezing blast that hurts what it touches.
				FrozenExplosion blast = Child(fg.forzenShell.transform, "Explosion").AddComponent(typeof(FrozenExplosion)) as FrozenExplosion;
				(fg.forzenShell.GetComponent(typeof(FrozenShell)) as FrozenShell).explosion = blast;
				blast.myTransform = blast.transform;
				blast.expCollider = blast.gameObject.AddComponent(typeof(SphereCollider)) as SphereCollider;
				blast.expCollider.isTrigger = true;
				blast.gameObject.SetActive(false);
				// The attack clip sends the shell, through the body's FrozenShellAnimEvent.
				fg.catAnimation = Child(go.transform, "Body").AddComponent(typeof(Animation)) as Animation;
				fg.catAnimation.AddClip(Clip("FrozenCat_attack_Animation", 1, (0.5f, "LaunchShell")), "FrozenCat_attack_Animation");
				(fg.catAnimation.gameObject.AddComponent(typeof(FrozenShellAnimEvent)) as FrozenShellAnimEvent).frozenGunCtrl = fg;
				break;
			case LaserGunController lg:
				lg.laserRainbow = Laser(go.transform, "LaserRainbow");
				lg.laserRed = Laser(go.transform, "LaserRed");
				lg.laserBlue = Laser(go.transform, "LaserBlue");
				break;
			case FireGunController fire:
				fire.fire = Child(go.transform, "Fire").AddComponent(typeof(FireExplosion)) as FireExplosion;
				BoxCollider flame = fire.fire.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
				flame.isTrigger = true;
				flame.center = new Vector3(250, 0, 0);
				flame.size = new Vector3(500, 150, 10);
				break;
			case RobotController robot:
				robot.boom = Prefab("RobotBoom");
				break;
			case DragonBallController db:
				db.gun = muzzle;
				db.ballPrefab = new GameObject[3];
				for (int i = 0; i < 3; i++) db.ballPrefab[i] = Shot("DragonBall" + i, typeof(DragonBall));
				db.baseInterval = 1;
				// The action clip fires the ball, then ends the action, through the action's DragonBallFireAction.
				db.actionObj = Child(go.transform, "Action");
				db.actionAnimatino = db.actionObj.AddComponent(typeof(exSpriteAnimation)) as exSpriteAnimation;
				db.actionAnimatino.defaultAnimation = new exSpriteAnimClip { name = "DragonBall_action", length = 0.5f };
				db.actionAnimatino.defaultAnimation.eventInfos.Add(new exSpriteAnimClip.EventInfo { time = 0.2f, methodName = "Fire" });
				db.actionAnimatino.defaultAnimation.eventInfos.Add(new exSpriteAnimClip.EventInfo { time = 0.5f, methodName = "ActionFinish" });
				db.actionAnimatino.animations.Add(db.actionAnimatino.defaultAnimation);
				(db.actionObj.AddComponent(typeof(DragonBallFireAction)) as DragonBallFireAction).dc = db;
				break;
			case PandaController panda:
				panda.ballTransform = muzzle;
				panda.ballPrefab = Levels(Shot("QigongBall", typeof(QigongBall)), maxLevel);
				// A ball bursts into a blast that holds and hurts the enemies in it.
				GameObject qigong = (panda.ballPrefab[0].GetComponent(typeof(QigongBall)) as QigongBall).explosionObj = Prefab("QigongExplosion", typeof(QigongExplosion), typeof(ParticleSystem));
				TriggerRange(qigong, 100);
				// The attack clip, played first, readies the panda; then each time it throws the balls, through the
				// body's PandaAttackAnimation.
				panda.anim = Child(go.transform, "Body").AddComponent(typeof(Animator)) as Animator;
				panda.anim.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { Clip("CAT13_attack", 1, (0.5f, "Attack"), (1f, "Ready")) } };
				(panda.anim.gameObject.AddComponent(typeof(PandaAttackAnimation)) as PandaAttackAnimation).cat = panda;
				break;
			case RichCatController rich:
				rich.missileTransform = muzzle;
				rich.shell = Shot("CoinsBullet", typeof(CoinsBullet));
				// The attack clip throws the coins: the guard's animator is on the cat itself.
				rich.guardAnim = go.AddComponent(typeof(Animator)) as Animator;
				rich.guardAnim.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { Clip("CAT16_attack", 0.5f, (0.25f, "LaunchShell")) } };
				break;
		}
	}

	// The first boss: a machine gun and a missile launcher until half its HP, then a positron beam
	// and a door letting out the small enemies.
	static void BuildBoss01(GameObject go, EnemyManager em)
	{
		EnemyBoss01 boss = go.GetComponent(typeof(EnemyBoss01)) as EnemyBoss01;
		(go.GetComponent(typeof(BoxCollider)) as BoxCollider).size = new Vector3(240, 240, 10);
		boss.enemies = new[] { em.enemies[(int)EnemyType.EnemyBomb], em.enemies[(int)EnemyType.EnemyMissile], em.enemies[(int)EnemyType.EnemyBomb2] };
		boss.machineGun = EnemyGun(go.transform, "MachineGun", 0.5f);
		GameObject mlObj = Child(go.transform, "MissileLauncher");
		boss.missileLauncher = mlObj.AddComponent(typeof(MissleLauncherController)) as MissleLauncherController;
		boss.missileLauncher.flag = WeaponFlag.Enemy;
		boss.missileLauncher.shootInterval = 3;
		boss.missileLauncher.missleTransform = mlObj.transform;
		TriggerRange(mlObj, 1000);
		boss.missileLauncher.missle = MisslePrefab();
		GameObject gunObj = Child(go.transform, "PositronGun");
		boss.positronGun = gunObj.AddComponent(typeof(EnemyPositronGunController)) as EnemyPositronGunController;
		boss.positronGun.baseDamage = 1;
		boss.positronGun.baseDuration = 2;
		GameObject beam = Child(gunObj.transform, "Positron");
		boss.positronGun.positron = beam.AddComponent(typeof(Positron)) as Positron;
		boss.positronGun.positron.flag = WeaponFlag.Enemy;
		boss.positronGun.positron.ship = go;
		beam.AddComponent(typeof(exSprite));
		BoxCollider ray = beam.AddComponent(typeof(BoxCollider)) as BoxCollider;
		ray.isTrigger = true;
		ray.center = new Vector3(-600, 0, 0);
		ray.size = new Vector3(1200, 60, 10);
	}

	static LineRenderer Laser(Transform parent, string name)
	{
		LineRenderer line = Child(parent, name).AddComponent(typeof(LineRenderer)) as LineRenderer;
		line.SetVertexCount(2);
		return line;
	}

	// An animation clip that long sending, at each time, the function named.
	static AnimationClip Clip(string name, float length, params (float time, string function)[] events)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		foreach (var e in events) clip.AddEvent(new AnimationEvent { time = e.time, functionName = e.function });
		return clip;
	}

	static GameObject[] Levels(GameObject shot, int maxLevel)
	{
		GameObject[] shots = new GameObject[maxLevel + 1];
		for (int i = 0; i < shots.Length; i++) shots[i] = shot;
		return shots;
	}

	// A shot: its body (when it flies by one) and a small trigger.
	static GameObject Shot(string name, Type type)
	{
		GameObject go = Prefab(name, type);
		if (type.GetField("ent") != null) go.AddComponent(typeof(Entity));
		TriggerRange(go, 20);
		return OwnParts(go);
	}

	static GameObject MisslePrefab()
	{
		GameObject missle = Prefab("Missle", typeof(Missle), typeof(Entity), typeof(BoxCollider));
		(missle.GetComponent(typeof(BoxCollider)) as BoxCollider).isTrigger = true;
		(missle.GetComponent(typeof(BoxCollider)) as BoxCollider).size = new Vector3(30, 30, 10);
		(missle.GetComponent(typeof(Missle)) as Missle).boom = Prefab("MissleBoom");
		return OwnParts(missle);
	}

	// An enemy's machine gun, shooting at the ship in range.
	static MachineGunController EnemyGun(Transform parent, string name, float interval)
	{
		GameObject go = Child(parent, name);
		MachineGunController gun = go.AddComponent(typeof(MachineGunController)) as MachineGunController;
		gun.flag = WeaponFlag.Enemy;
		gun.MGshootInterval = interval;
		gun.bulletSpeed = 800;
		gun.bullet = BulletPrefab();
		gun.bulletTransform = gun.gun = go.transform;
		TriggerRange(go, 1000);
		return gun;
	}

	static GameObject BulletPrefab()
	{
		GameObject bullet = Prefab("Bullet", typeof(Bullet));
		TriggerRange(bullet, 10);
		return bullet;
	}

	static void TriggerRange(GameObject go, float radius)
	{
		SphereCollider sphere = go.AddComponent(typeof(SphereCollider)) as SphereCollider;
		sphere.isTrigger = true;
		sphere.radius = radius;
	}

	static partial void ArrangeRun()
	{
		// Once the scene's references are filled: the camera shakes through its parent; the enemies
		// come from ahead of the player, moving with it.
		CameraController cc = Find<CameraController>();
		cc.transform.parent = new GameObject("CameraRig").transform;
		EnemyManager em = Find<EnemyManager>();
		em.transform.parent = Find<PlayerController>().transform;
		em.transform.localPosition = new Vector3(enemyStart, 0, 0);
		// A selection frame is four corner sprites.
		foreach (SelectUI ui in Engine.AllComponents(typeof(SelectUI)))
			if (ui.parts.Length == 0)
			{
				ui.parts = new exSprite[4];
				for (int i = 0; i < 4; i++) ui.parts[i] = Child(ui.transform, "Corner" + i).AddComponent(typeof(exSprite)) as exSprite;
			}
		// Sprites drawn with a cut-off shader (cooldown rings, the screenshot) carry their renderer.
		foreach (SkillButton button in Engine.AllComponents(typeof(SkillButton))) button.HPCircle.gameObject.AddComponent(typeof(Renderer));
		foreach (ScreenShotPanel panel in Engine.AllComponents(typeof(ScreenShotPanel))) panel.screenShotSprite.AddComponent(typeof(Renderer));
		// The mission panel's clear mark plays its animation.
		Find<MissionPanel>().clearObj.AddComponent(typeof(Animator));
		// The continue's free (video) button is framed: blue when a video is there, gray when not.
		Find<CountDownMenu>().countDownFreeBtn.gameObject.AddComponent(typeof(exSpriteBorder));
		// A funnel's fang fires a beam of its own.
		Fang fang = (Find<WeaponManager>().weapons[(int)WeaponType.Funnel].prefab.GetComponent(typeof(FunnelController)) as FunnelController).fang.GetComponent(typeof(Fang)) as Fang;
		BoxCollider fangRay = fang.beam.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
		fangRay.isTrigger = true;
		fangRay.center = new Vector3(0, 300, 0);
		fangRay.size = new Vector3(30, 600, 10);
		fang.beam.gameObject.SetActive(false);
		// The cats' animated parts have their three level tiers.
		foreach (Weapon w in Find<WeaponManager>().weapons)
			foreach (exSpriteAnimation anim in w.prefab.GetComponentsInChildren(typeof(exSpriteAnimation), true))
				for (int i = anim.animations.Count; i < 3; i++) anim.animations.Add(new exSpriteAnimClip { name = anim.name + i });
		// The boss's guns have no cat.
		foreach (Component gun in Engine.AllComponents(typeof(MachineGunController)))
			if (gun is MachineGunController mg && mg.cat != null && mg.cat.transform.parent == mg.transform) UnityEngine.Object.DestroyImmediate(mg.cat.gameObject);
		foreach (Component gun in Engine.AllComponents(typeof(MissleLauncherController)))
			if (gun is MissleLauncherController ml && ml.cat != null && ml.cat.transform.parent == ml.transform) UnityEngine.Object.DestroyImmediate(ml.cat.gameObject);
	}
}
