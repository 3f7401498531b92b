/*
 * Base class for menu screens: each menu toggles its own GameObject and an optional navigation
 * bar, and moves to another menu either by a camera fade or by a slide. Shared state lives in
 * MenuSystem: curMenu, lastMenu and isSliding. The private target field carries the destination
 * from FadeTo or SlideTo into the callbacks. CameraFade and iTween call those callbacks by method
 * name ("SwitchTo", "Sliding", "SlideFinish", "HideNav"), so renaming any of them breaks the
 * chain. A slide runs in order: SlideTo, then Sliding, then SlideFinish.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour
{
	private GameMenu target;
	public Transform cameraTarget;
	public GameObject navigate;
	
	public virtual void DisplayMenu()
	{
		gameObject.SetActive(true);
		navigate.SetActive(false);
	}
	
	public virtual void DisplayNav()
	{
		gameObject.SetActive(true);
		navigate.SetActive(true);
	}
	
	public virtual void SetDefault()
	{
		gameObject.SetActive(false);
		navigate.SetActive(false);
	}
	
	public virtual void ShowMenu()
	{	
 		// curMenu is set before anything else so that HideNav, which runs when the nav bar
 		// finishes rising, can tell whether this menu is still current.
 		MenuSystem.Instance().curMenu = this;
		gameObject.SetActive(true);
		TutorialManager.Instance().ShowMenu();
	}
	
	public virtual void HideMenu()
	{
		// ReadyMenu.ShowMenu reads lastMenu to choose ads, the discount panel and the rating
		// prompt.
		MenuSystem.Instance().lastMenu = this;
		
		gameObject.SetActive(false);
	}
	
	public virtual void ShowNav()
	{
		AudioManager am = AudioManager.Instance();
		if(navigate != null)
		{
			navigate.SetActive(true);
			
			// The bar is put at y -800, the same height SlideTo lowers it to, and then rises to
			// -550 over 0.2 s.
			int offest = -800;
			Vector3 vec = navigate.transform.localPosition;
			vec.y = offest;
			navigate.transform.localPosition = vec;
			
			iTween.MoveTo(navigate, 
				iTween.Hash("time", 0.2f,
				            "islocal", true,
				            "y", -550,
				            "oncompletetarget",gameObject,
				            "oncomplete","HideNav",
				            "EaseType",iTween.EaseType.easeOutQuad
				)
			);
		}
	}
	
	// End of ShowNav's rise: the bar stays only while this menu is still the current one.
	public virtual void HideNav()
	{
		if(navigate != null && MenuSystem.Instance().curMenu != this)
			navigate.SetActive(false);
	}
	
	public virtual void FadeTo(GameMenu _target)
	{
		// A request made while a slide is running is dropped rather than queued.
		if(MenuSystem.Instance().isSliding)return;
		target = _target;
		// CameraFade calls SwitchTo by name on this GameObject, so target must stay set until
		// then.
		CameraFade.Instance().FadeTo(gameObject, "SwitchTo",0.1f);
	}
	
	public virtual void SwitchTo()
	{
		MenuSystem.Instance().lastMenu = this;
		HideMenu();
		target.ShowMenu();
	}
	
	public virtual void SlideTo(GameMenu _target)
	{
		if(MenuSystem.Instance().isSliding)return;
		MenuSystem.Instance().lastMenu = this;
		AudioManager am = AudioManager.Instance();
		
		target = _target;
			
		if(navigate != null)
		{
			iTween.MoveTo(navigate, 
				iTween.Hash("time", 0.2f,
				            "islocal", true,
				            "y", -800,
				            "oncompletetarget",gameObject,
				            "oncomplete","Sliding",
				            "EaseType",iTween.EaseType.easeInQuad
				)
			);
			am.PlaySound(am.liftDown);
		}
		else
			Sliding();
		
		// The flag is set after the branch, so when navigate is null, Sliding runs first and the
		// flag is still raised afterwards. SlideFinish clears it once the camera pan ends.
		MenuSystem.Instance().isSliding = true;
	}
	
	public virtual void Sliding()
	{
		AudioManager am = AudioManager.Instance();
		if(navigate != null)
			navigate.SetActive(false);
		
		CameraController cc = CameraController.Instance();
		// The target is shown before the camera moves, so it is visible during the pan; a menu
		// without a camera anchor is shown where the camera is.
		target.ShowMenu();
		Transform anchor = target.cameraTarget != null ? target.cameraTarget : cc.transform;
		
		// Only x and y are tweened, in world space over 0.6 s, so the camera keeps its z.
		iTween.MoveTo(cc.gameObject, 
			iTween.Hash(
			            "time",0.6f,
						"x", anchor.position.x,
						"y", anchor.position.y,                                         
			            "oncompletetarget",gameObject,
			            "oncomplete","SlideFinish",
			            "EaseType",iTween.EaseType.easeInOutQuad
			)
		);
		
		am.PlaySound(am.liftUp);
	}
	
	public virtual void SlideFinish()
	{
		// The flag is cleared before the target's bar rises, so new transitions are accepted
		// again. HideMenu then records this menu as lastMenu.
		MenuSystem.Instance().isSliding = false;
		target.ShowNav();
		HideMenu();
	}
	
}
