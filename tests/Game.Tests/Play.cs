using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the start program's scene in a folder of its own for each test.
public static class Play
{
	public static string save;

	public static void Start()
	{
		save = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
		Scene.Build(save);
	}

	// A touch on the button, as the start program's press gives it.
	public static void Press(CustomButton button)
	{
		Assert.True(button.gameObject.activeInHierarchy, button.name + " is not shown");
		button.Tap();
		if (button.stage == 1) button.Release();
		Engine.Step(1);
	}
}
