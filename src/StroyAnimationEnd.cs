/*
 * When the story animation ends, slides the screen closed, then starts tutorial gameplay if
 * tutorials[0] is 1, otherwise shows the base menus.
 */
using UnityEngine;
using System;

[System.Serializable]
public class StroyAnimationEnd : MonoBehaviour {


	public void AnimationFinsih (){
		
		Database database = Database.Instance();

		// SlideTo later sends the named method back to this object, so these strings must match
		// the method names below.
		if(database.tutorials[0] == 1)
			CameraFade.Instance().SlideTo(base.gameObject, "GotoTutorial");
		else
			CameraFade.Instance().SlideTo(base.gameObject, "GotoReadyMenu");
	}

	public void GotoTutorial ()
	{
		Database database = Database.Instance();		
		database.player.curShip = 100000;

		GameManager.Instance().GameStart();
		TutorialManager.Instance().CheckTutorialGameplay();
	}
	
	public void GotoReadyMenu ()
	{
		CameraController.Instance().MoveToMenu(Menu.Base);
		InputManager.Instance().ClearBackFunction();
		base.gameObject.SetActive(false);
		MenuSystem.Instance().infoMenu.ShowMenu();
		MenuSystem.Instance().readyMenu.ShowMenu();
	}

	public void Main ()
	{
	}
}
