/*
 * Shows a copy of the screenshot held by the Database on a sprite and sizes the sprite and its
 * border to the image's aspect ratio. UpdateScreenShot must run before ShowMenu so a texture is in
 * place. ShowMenu and HideMenu tween the panel between a centered, three-times-scaled view over a
 * background fade and a small tilted thumbnail, and switch the back button between the two.
 */
using UnityEngine;

[System.Serializable]
public class ScreenShotPanel : BasePanel
{
	public GameObject screenShotSprite;
	public exSpriteBorder screenShotOut;
	public Texture2D curTex;

	public virtual Texture2D GetTexture()
	{
		return curTex;
	}

	public virtual void DestroyTexture()
	{
		if(curTex!=null)
			GameObject.Destroy(curTex);
	}
	
	public virtual void UpdateScreenShot()
	{
		// The previous copy is destroyed before a new one is made, so only one instantiated
		// texture is held at a time.
		if(curTex!=null)
			GameObject.Destroy(curTex);

		// Without a screenshot the panel hides itself and keeps no texture.
		if(Database.Instance().GetScreenShot()==null)
		{
			gameObject.SetActive(false);
			return;
		}
		curTex= (Texture2D)GameObject.Instantiate(Database.Instance().GetScreenShot());
		if(curTex!=null)
			gameObject.SetActive(true);
		else
		{
			gameObject.SetActive(false);
			return;
		}
		
		screenShotSprite.renderer.material.mainTexture = curTex;
		
		// Height stays 25 and width follows the aspect ratio; a 1920x1080 image gives 25 * 1920 /
		// 1080 ≈ 44.4.
		float width = 25f * (curTex.width)/(curTex.height);
		screenShotSprite.transform.localScale = screenShotSprite.transform.localScale.Modified(x:width);
		int a = 25;
		screenShotSprite.transform.localScale = screenShotSprite.transform.localScale.Modified(z:a);
		
		// Multiplying by 1f makes the division floating point; 1920x1080 gives a 480 by 270
		// border.
		screenShotOut.width = 270*curTex.width*1f/curTex.height;
		screenShotOut.height = 270;
	}

	public override void ShowMenu()
	{
		// Any earlier fade is hidden before a new one is made at z+5 and parented to the panel so
		// it moves with it.
		if(bgFade != null)
			bgFade.Hide ();
		bgFade = cc.ShowFade(transform.position.z+5);
		bgFade.transform.parent = transform;
		
		
		iTween.MoveTo (gameObject, iTween.Hash ("islocal", true, "x", 0, "y", 0, "z", -10, "time", .5f));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 0, "time", .5f));
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 3, "y", 3, "time", .5f));
		
		InputManager.Instance().AddBackFunction(new CallableAction(HideMenu));
		backBtn.releaseFunc = new CallableAction(HideMenu);
	}
	
	public override void HideMenu()
	{
		if(bgFade != null)
			bgFade.Hide ();
		// Thumbnail pose: left of center, tilted 10 degrees and at normal scale; the back button
		// then reopens the large view.
		iTween.MoveTo (gameObject, iTween.Hash ("islocal", true, "x", -440, "y", -22.5f, "z", -0.5f, "time", .5f));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 10, "time", .5f));
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 1, "y", 1, "time", .5f));
		
		InputManager.Instance().RemoveBackFunction(new CallableAction(HideMenu));
		backBtn.releaseFunc = new CallableAction(ShowMenu);
	}
}
