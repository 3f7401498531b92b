/*
 * Checks the run item and stage choice on the ready menu, the item lock, the map list, a copy of a
 * default Level, and the snapping of a ScrollingBlockList. The flow tests start from
 * CatTests.EnterBase and use CatTests.Reload to confirm that the choices are read back from the
 * save. The last test builds its own ScrollingBlockList on a new GameObject without going through
 * the menus.
 */
using UnityEngine;
using Xunit;

public class StageTests
{
	[Fact]
	public void RunItemAndStagePickedAndSaved()
	{
		CatTests.EnterBase(1000);
		MenuSystem ui = MenuSystem.Instance();
		Play.Press(ui.readyMenu.itemBtn);
		ItemList items = ui.readyMenu.itemPanel.list;
		Assert.Equal(5, items.items.Count);
		// The item list is indexed by ShipSkillType, so the Health entry sets the player's item.
		Play.Press(items.items[(int)ShipSkillType.Health].btn);
		Assert.Equal(ShipSkillType.Health, Database.Instance().player.item);
		Play.Press(ui.readyMenu.itemPanel.backBtn);

		// The stage's own team of one cat fills the ship's two places.
		EnemyManager.Instance().levels[0].SetCatInfo("{\"MachineGun\":0}");
		Play.Press(ui.readyMenu.readyBtn);
		Assert.Equal(new[] { WeaponType.MachineGun, WeaponType.None }, ui.readyPanel.catTeamBar.catTeam.weapons);
		Play.Press(ui.readyPanel.mapBtn);
		// The first press on an off-centre item only scrolls to it, as the map test shows, so two
		// presses are needed to pick Stage2 as stage index 1.
		LevelItem stage2 = Scene.Find<LevelList>().items[0];
		Play.Press(stage2.btn);
		Play.Press(stage2.btn);
		Assert.Equal(1, Database.Instance().GetCurStageIndex());
		Assert.Equal("Stage2", ui.readyPanel.curLevel.name);
		Play.Press(ui.readyPanel.mapPanel.backBtn);
		Assert.False(ui.readyPanel.mapPanel.gameObject.activeSelf);
		Assert.True(ui.readyPanel.gameObject.activeSelf);

		CatTests.Reload();
		Assert.Equal(ShipSkillType.Health, Database.Instance().player.item);
		Assert.Equal(1, Database.Instance().GetCurStageIndex());
	}

	[Fact]
	public void ItemLockedUntilItsTutorial()
	{
		CatTests.EnterBase(1000, 5);
		ReadyMenu ready = MenuSystem.Instance().readyMenu;
		Assert.False(ready.itemBtn.gameObject.activeSelf);
		// With 5 as the second argument the item button is hidden, and the empty slot reports 4
		// missions left.
		Play.Press(ready.itemEmptyBtn);
		Assert.Equal("Complete 4 more missions to unlock this.", MessageManager.Instance().text.text);
	}

	[Fact]
	public void MapListsDailyLevelsOnlyAndOffCentreTapOrSwipeOnlyScrolls()
	{
		CatTests.EnterBase(1000);
		MenuSystem ui = MenuSystem.Instance();
		Play.Press(ui.readyMenu.readyBtn);
		Play.Press(ui.readyPanel.mapBtn);
		LevelList list = Scene.Find<LevelList>();
		// Only two levels are listed, with level indexes 1 and 2.
		Assert.Equal(2, list.items.Count);
		Assert.Equal(1, list.items[0].levelIndex);
		Assert.Equal(2, list.items[1].levelIndex);
		Play.Press(list.items[1].btn);
		Engine.Step(10);
		Assert.Equal(2, list.curIndex);
		// Swiping back centres item 1 but picks nothing: the stage index stays 0 and the map stays
		// open.
		CatTests.Swipe(320, 480);
		Assert.Equal(1, list.curIndex);
		Assert.Equal(0, Database.Instance().GetCurStageIndex());
		Assert.True(ui.readyPanel.mapPanel.gameObject.activeSelf);
	}

	[Fact]
	public void NewLevelCopiesAndAsksNoShipOrCats()
	{
		// A copy of a default Level has no missions and empty ship and cat info.
		Level level = new Level(new Level());
		Assert.Empty(level.missionList);
		Assert.Equal(string.Empty, level.GetShipInfo());
		Assert.Equal(string.Empty, level.GetCatInfo());
	}

	[Fact]
	public void VerticalBlockListSnapsToTheBlockSetAndLosesTheRangeOfARemovedBlock()
	{
		Play.Start();
		GameObject go = new GameObject("Blocks");
		// The object stays inactive until the fields are set, so the component only sets itself up
		// on activation, once it can read them.
		go.SetActive(false);
		ScrollingBlockList list = go.AddComponent(typeof(ScrollingBlockList)) as ScrollingBlockList;
		list.target = new GameObject("Target").transform;
		list.direction = ScrollingDirection.Vertical;
		list.blockNum = 3;
		list.blockSize = 100;
		list.start = 300;
		go.SetActive(true);
		// SetIndex(2) followed by EndScrolling must settle on block 2; removing that block leaves
		// start minus end at 200, two blocks of 100.
		list.SetIndex(2);
		list.EndScrolling();
		Assert.Equal(2, list.GetIndex());
		list.RemoveBlock(2);
		Assert.Equal(200, list.start - list.end);
	}
}
