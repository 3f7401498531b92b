/*
 * Pops up the level detail panel with a spring scale from 0.8 to full size and fills in the
 * current stage name. ShowPlayMenu and ShowLockMenu differ only in whether the play button is
 * visible.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LevelDetailPanel : BasePanel
{
	public exSpriteFont textTitle;
	public exSpriteFont textDexription;
	public CustomButton playBtn;
	
	public override void ShowMenu()
	{
		gameObject.SetActive(true);
		
		// Both axes are reset to 0.8 before every tween, so the pop always starts from the same
		// size.
		float offset = 0.8f;
		Vector3 vec = transform.localScale;
		vec.x = offset;
		transform.localScale = vec;
		
		offset = 0.8f;
		vec = transform.localScale;
		vec.y = offset;
		transform.localScale = vec;
		
		iTween.ScaleTo(gameObject,
						iTween.Hash("x", 1,
						    		"y", 1,
						    		"time", 0.2f,
					                "easetype",iTween.EaseType.spring));
					                
		textTitle.text = Database.Instance().GetCurStageName();
	}
	
	public virtual void ShowPlayMenu()
	{
		playBtn.gameObject.SetActive(true);
		ShowMenu();
	}
	
	public virtual void ShowLockMenu()
	{
		playBtn.gameObject.SetActive(false);
		ShowMenu();
	}
	
	public override void HideMenu()
	{
		gameObject.SetActive(false);
	}
}
