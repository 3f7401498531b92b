using System;
using UnityEngine;

// The menus' part of the scene: title, base, options, ship board, upgrade, team and subship menus.
public static partial class Scene
{
	static partial void BuildMenus()
	{
		// Popups spawn their background fade from this prefab; over the screen, 4 behind the popup, it catches
		// the touches meant for what lies behind.
		GameObject fade = Find<CameraController>().bgfade = Prefab("BGFade", typeof(BGFade), typeof(BoxCollider), typeof(CustomButton));
		(fade.GetComponent(typeof(BoxCollider)) as BoxCollider).size = new Vector3(640, 960, 10);
		(fade.GetComponent(typeof(CustomButton)) as CustomButton).block = true;
		// Each ship's places pair a cat with a subship; the first ship's are the starter cats.
		Database db = Find<Database>();
		WeaponType[] cats = { WeaponType.MachineGun, WeaponType.RepairRobot, WeaponType.BeamGun, WeaponType.MissleLauncher,
			WeaponType.FrozenGun, WeaponType.LaserGun, WeaponType.FireGun, WeaponType.Nurse, WeaponType.BarrageLauncher };
		for (int i = 0; i < db.ships.Length; i++)
			for (int j = 0; j < db.ships[i].catsAndSubShips.Length; j++)
				db.ships[i].catsAndSubShips[j].cat = cats[(i + j) % cats.Length];
		// Missions show their text by type (strings sheet "Missions") and their icon.
		MissionManager mm = Find<MissionManager>();
		mm.missionTypeString = Enum.GetNames(typeof(EMissionType));
		mm.missionTypeIcon = MenuIcons(Enum.GetNames(typeof(EMissionType)));
		mm.enemyIcon = MenuIcons(Enum.GetNames(typeof(EnemyType))[..^1]);
		mm.itemIcon = MenuIcons(Enum.GetNames(typeof(ShipSkillType))[..^1]);
	}

	static T[] MenuChildren<T>(Transform parent, string name, int count) where T : Component
	{
		T[] list = new T[count];
		for (int i = 0; i < count; i++) list[i] = Child(parent, name + i).AddComponent(typeof(T)) as T;
		return list;
	}

	static GameObject[] MenuIcons(string[] names)
	{
		return Array.ConvertAll(names, name => Prefab(name + "Icon"));
	}

	static partial void ArrangeMenus()
	{
		// Team bars and cat pickers build their slots from prefabs; each slot is handed its bar.
		Engine.leaveEmpty.Add("CatTeamSlot.catTeamBar");
		Engine.leaveEmpty.Add("CatSelectSlot.catSelectBar");
		GameObject teamSlot = Prefab("CatTeamSlot", typeof(CatTeamSlot));
		foreach (CatTeamBar bar in Engine.AllComponents(typeof(CatTeamBar)))
			if (bar.teamSlotObj.GetComponent(typeof(CatTeamSlot)) == null)
			{
				UnityEngine.Object.DestroyImmediate(bar.teamSlotObj);
				bar.teamSlotObj = teamSlot;
			}
		CatSelectSlot selectSlot = Prefab("CatSelectSlot", typeof(CatSelectSlot)).GetComponent(typeof(CatSelectSlot)) as CatSelectSlot;
		foreach (CatSelectBar bar in Engine.AllComponents(typeof(CatSelectBar)))
			if (bar.selectSlotObj.transform.parent == bar.transform)
			{
				UnityEngine.Object.DestroyImmediate(bar.selectSlotObj.gameObject);
				bar.selectSlotObj = selectSlot;
			}
		// The ready panel's team bar and its cat picker work together.
		ReadyPanel panel = Find<ReadyPanel>();
		if (panel.catTeamBar.catSelectBar != panel.catSelectBar)
		{
			UnityEngine.Object.DestroyImmediate(panel.catTeamBar.catSelectBar.gameObject);
			UnityEngine.Object.DestroyImmediate(panel.catSelectBar.catTeamBar.gameObject);
			panel.catTeamBar.catSelectBar = panel.catSelectBar;
			panel.catSelectBar.catTeamBar = panel.catTeamBar;
		}
		foreach (ShipBoard board in Engine.AllComponents(typeof(ShipBoard)))
			if (board.freeUpgradeBtn.GetComponent(typeof(exSpriteBorder)) == null)
				board.freeUpgradeBtn.gameObject.AddComponent(typeof(exSpriteBorder));
		// The tutorial and the subship menu work on the ready menu's ship board.
		ReadyMenu ready = Find<ReadyMenu>();
		TutorialManager tm = Find<TutorialManager>();
		if (tm.shipBoard != ready.shipSelectBoard)
		{
			UnityEngine.Object.DestroyImmediate(tm.shipBoard.gameObject);
			tm.shipBoard = ready.shipSelectBoard;
		}
		if (ready.subshipMenu.shipBoard != ready.shipSelectBoard)
		{
			UnityEngine.Object.DestroyImmediate(ready.subshipMenu.shipBoard.gameObject);
			ready.subshipMenu.shipBoard = ready.shipSelectBoard;
		}
		// Free upgrades play a video through the ad networks' adapters.
		WatchVideoManager wvm = Find<WatchVideoManager>();
		if (!(wvm.ADCVideo is ADCVideoAdapter))
		{
			UnityEngine.Object.DestroyImmediate(wvm.ADCVideo.gameObject);
			wvm.ADCVideo = Child(wvm.transform, "ADCVideo").AddComponent(typeof(ADCVideoAdapter)) as VideoAdapter;
		}
		if (!(wvm.CBVideo is CBVideoAdapter))
		{
			UnityEngine.Object.DestroyImmediate(wvm.CBVideo.gameObject);
			wvm.CBVideo = Child(wvm.transform, "CBVideo").AddComponent(typeof(CBVideoAdapter)) as VideoAdapter;
		}
		// Subship rows and icons: five places, the most a ship has.
		foreach (UISubshipIcon icon in Engine.AllComponents(typeof(UISubshipIcon)))
			if (icon.sprites.Length == 0)
				icon.sprites = MenuChildren<exSprite>(icon.transform, "Subship", 5);
		foreach (SubshipMenu menu in Engine.AllComponents(typeof(SubshipMenu)))
			if (menu.subshipInfos[0] == null)
			{
				menu.subshipInfos = MenuChildren<UISubshipInfo>(menu.panel.transform, "SubshipInfo", menu.SUBSHIP_MAX_COUNT);
				menu.subshipSprites = MenuChildren<exSprite>(menu.transform, "SubshipSprite", 3);
			}
	}
}
