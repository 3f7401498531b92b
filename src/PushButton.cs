/*
 * Gives a CustomButton on the same object visual press feedback. Update dims the border and sprite
 * to 0.8 grey while the button is pressed and the pointer is over it, and shows them white
 * otherwise. Tap and Release only log.
 */
using UnityEngine;

[System.Serializable]
public class PushButton : MonoBehaviour
{
	public CustomButton btn;
	public exSpriteBorder border;
	public exSprite exsprite;
	
	/// <summary>
	/// Expects a CustomButton on this object. The border and sprite may be absent and are
	/// null-checked wherever they are used.
	/// </summary>
	public new virtual void Reset()
	{
		btn = GetComponent( typeof(CustomButton) ) as CustomButton;
		border = btn.GetComponent( typeof(exSpriteBorder) ) as exSpriteBorder;
		exsprite = btn.GetComponent( typeof(exSprite) ) as exSprite;
	}
	
	public new virtual void Tap()//点击事件
	{
		Debug.Log("push button tap");
	}
	
	public new virtual void Release()
	{
		Debug.Log("push button release");
	}
	
	public new virtual void Enable()
	{
		if( border != null ) border.color = Color.white;
		if( exsprite != null ) exsprite.color = Color.white;
	}
	
	public new virtual void Disable()
	{
		if( border != null ) border.color = new Color(0.8f, 0.8f, 0.8f);
		if( exsprite != null ) exsprite.color = new Color(0.8f, 0.8f, 0.8f);
	}

	public new virtual void Start()
	{
	}
	
	public new virtual void Update()
	{
		// moveOutArea is refreshed by CustomButton.Update only while the pointer is held.
		if( btn.stage == 1 && !btn.moveOutArea )
		{
			if( border != null ) border.color = new Color(0.8f, 0.8f, 0.8f);
			if( exsprite != null ) exsprite.color = new Color(0.8f, 0.8f, 0.8f);
		}
		else
		{
			if( border != null ) border.color = Color.white;
			if( exsprite != null ) exsprite.color = Color.white;
		}
	}
}
