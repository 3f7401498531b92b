using System;
using UnityEngine;

// The menus' part of the scene: title, base, options, ship board, upgrade, team and subship menus.
public static partial class Scene
{
	static partial void BuildMenus()
	{
		// Popups spawn their background fade from this prefab.
		Find<CameraController>().bgfade = Prefab("BGFade", typeof(BGFade), typeof(BoxCollider));
	}

	static partial void ArrangeMenus()
	{
	}
}
