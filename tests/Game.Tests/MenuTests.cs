/*
 * Boots a new save with the first tutorial done, then checks the title menu, its version text and
 * the written save file. Pressing start is expected to open the ready menu with the info menu
 * shown.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void BootShowsTitleThenBaseAndSaves()
	{
		Play.Start();
		Scene.Find<Database>().tutorials[0] = 0;
		Scene.Find<ConfigHelper>().curGameVersion = 23;
		Engine.Step(60);
		MenuSystem ui = MenuSystem.Instance();
		Assert.Same(ui.titleMenu, ui.curMenu);
		Assert.Equal("ver. 3.2.3", ui.titleMenu.tVersion.text);
		Assert.True(File.Exists(Path.Combine(Play.save, "naughtykitties2.png.tmp")));
		Play.Press(ui.titleMenu.gameStartBtn);
		Engine.Step(90);
		Assert.Same(ui.readyMenu, ui.curMenu);
		Assert.True(ui.infoMenu.gameObject.activeInHierarchy);
	}
}
