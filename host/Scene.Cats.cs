using System;
using UnityEngine;

// The cats part of the scene: the cats menu's strip, the cats' attack previews, the run item and level lists.
public static partial class Scene
{
	static partial void BuildCats()
	{
		WeaponManager wm = Find<WeaponManager>();
		foreach (Weapon w in wm.weapons)
		{
			CatController cat = w.prefab.GetComponent(typeof(CatController)) as CatController;
			cat.attackPreview = Prefab(w.name + "Preview", typeof(CatController));
			(cat.attackPreview.GetComponent(typeof(CatController)) as CatController).isCatPreview = true;
		}

		// The cats menu's strip: controller > list > slots, one slot per cat the list scrolls through (0..14).
		CatsMenu menu = Find<CatsMenu>();
		menu.catsMenuController = Child(menu.transform, "CatsMenuController").AddComponent(typeof(CatsMenuController)) as CatsMenuController;
		menu.catMenuSlotList = Child(menu.catsMenuController.transform, "CatMenuSlotList").AddComponent(typeof(CatMenuSlotList)) as CatMenuSlotList;
		menu.catMenuSlotList.direction = ScrollingDirection.Horizontal;
		menu.catMenuSlotList.catsMenuController = menu.catsMenuController;
		menu.catMenuSlotList.target = Child(menu.catMenuSlotList.transform, "CatsList").transform;
		menu.catsMenuController.catsList = menu.catMenuSlotList.target.gameObject;
		menu.catsMenuController.catsMenuSlotList = menu.catMenuSlotList;
		menu.catUpgradeSlots = new CatUpgradeSlot[15];
		for (int i = 0; i < menu.catUpgradeSlots.Length; i++)
		{
			CatUpgradeSlot slot = Child(menu.catMenuSlotList.target, wm.weapons[i].name).AddComponent(typeof(CatUpgradeSlot)) as CatUpgradeSlot;
			slot.transform.localPosition = new Vector3(220 * i, 0, 0);
			slot.weapon = wm.weapons[i].type;
			slot.catIndex = i;
			slot.catMenuSlotList = menu.catMenuSlotList;
			menu.catUpgradeSlots[i] = slot;
		}
		menu.catMenuSlotList.catsInfoList = menu.catUpgradeSlots;
		// The strip lies across the lower screen; a swipe over it steps to the next owned cat.
		menu.catsMenuController.transform.localPosition = new Vector3(0, -300, -1);
		menu.catMenuSlotList.transform.localPosition = new Vector3(0, 0, 1);
		(menu.catsMenuController.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider).size = new Vector3(640, 200, 10);
		(menu.catMenuSlotList.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider).size = new Vector3(640, 200, 10);
	}

	static partial void ArrangeCats()
	{
		CatsMenu menu = Find<CatsMenu>();
		menu.tDescription.gameObject.AddComponent(typeof(WrapText));
		menu.face.gameObject.AddComponent(typeof(Animation));
		// The free (video) buttons are framed: blue when a video is there, gray when not.
		menu.freeUpgradeBtn.gameObject.AddComponent(typeof(exSpriteBorder));
		Find<CatSlotMenu>().freeSlotBtn.gameObject.AddComponent(typeof(exSpriteBorder));

		// The run item picker makes a row per ship item.
		ItemList items = Find<ReadyMenu>().itemPanel.list;
		items.direction = ScrollingDirection.Vertical;
		items.itemObject = Prefab("ListItem", typeof(ListItem));
		(items.itemObject.GetComponent(typeof(ListItem)) as ListItem).list = items;

		// The map holds the level list, which makes an item per daily level.
		LevelList levels = Child(Find<ReadyPanel>().mapPanel.transform, "LevelList").AddComponent(typeof(LevelList)) as LevelList;
		levels.direction = ScrollingDirection.Horizontal;
		levels.itemObj = Prefab("LevelItem", typeof(LevelItem));
		LevelItem item = levels.itemObj.GetComponent(typeof(LevelItem)) as LevelItem;
		item.list = levels;
		// A swipe scrolls the list wherever the finger lifts; the item it started on lets go of it.
		levels.callRelease = true;
		item.btn = Child(item.transform, "btn").AddComponent(typeof(CustomButton)) as CustomButton;
		item.btn.moveCancel = true;
	}
}
