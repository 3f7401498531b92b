/*
 * Implements a press-and-release button. When alive, Tap starts a press at stage 1, records the
 * tap position and calls tapFunc. Update tracks the press while the pointer is held. With
 * moveCancel set, it cancels the press once the pointer drifts past 20 units (squared distance
 * over 400). On pointer-up it calls Release if callRelease is set or the pointer is still over
 * this object. SetEnabled flips alive and swaps graphics between normalColor and disableColor.
 */
using UnityEngine;

[System.Serializable]
public class CustomButton : MonoBehaviour
{
	public int layerMask;
	private Ray ray;
	private RaycastHit hit;
	public Boo.Lang.ICallable tapFunc;
	public Boo.Lang.ICallable releaseFunc;
	
	public int stage;//动作状态
	public bool alive;
	public Color disableColor;
	public exSprite graphics;
	public Color normalColor;
	public Boo.Lang.ICallable enableFunc;
	public Boo.Lang.ICallable disableFunc;
	
	public bool timeLimit;
	public float interval;
	private float toggle;
	
	public Vector2 tapPos;
	
	public bool moveCancel;
	public bool callRelease;
	
	public AudioClip tapClip;
	public AudioClip releaseClip;
	
	public bool block;
	public bool moveOutArea;
	
	
	public CustomButton()
	{
		alive = true;
		disableColor = Color.gray;
		interval = 0.5f;
	}
	
	public new virtual void Awake()
	{
		// Captures the sprite's own colour before any disabling, so that SetEnabled(true) can
		// restore it.
		if( graphics != null )//如果有预设颜色，设置为常规
			normalColor = graphics.color;
	}
	
	public new virtual void Update()
	{
		if( !alive ) return;
		
		var im = InputManager.Instance();
		if( stage == 1 )//点击中
		{
			if( im.mouseDown )//点击进行中
			{
				//判断点击刚开始，点击的值是否跑到点击范围之外了，超出20范围，取消功能
				if( moveCancel )
				if( (im.mousePos - tapPos).sqrMagnitude > 20 * 20 )
					stage = 0;
				
				
				ray = Camera.main.ScreenPointToRay( im.mousePos );
				// Only colliders on layer 8 are hit-tested. The result feeds moveOutArea for
				// visual feedback.
				layerMask = 1 << 8;
				
				if( Physics.Raycast( ray, out hit, 1000, layerMask ))
				{
					if( hit.collider.gameObject == this.gameObject ) moveOutArea = false;
					else moveOutArea = true;
				}
				else moveOutArea = true;
			}
			else//否则一直恢复为0
			{
				toggle = 0;
				if( callRelease ) Release();
				else
				{
					ray = Camera.main.ScreenPointToRay( im.mousePos );
					layerMask = 1 << 8;
					
					// Casts a sphere of radius 50 along +z from 500 units behind the ray origin,
					// so a release slightly off the collider still hits this button.
					if( Physics.SphereCast(ray.origin + new Vector3(0, 0, -500), 50, new Vector3(0, 0, 1), out hit, 50 * 50, layerMask))
					{
						if( hit.collider.gameObject == this.gameObject ) Release();
						else stage = 0;
					}
					else stage = 0;
				}
			}
		}
	}
	
	
	public new virtual void Tap()//点击按钮
	{
		var am = AudioManager.Instance();
		//点击按钮异常则返回
		if( alive )
		{
			if( tapClip != null ) am.PlaySound(tapClip);
		}
		else
		{
			// A disabled button plays the error sound and never enters stage 1.
			am.PlaySound(am.errorClip);
			return;
		}
		
		tapPos = Input.mousePosition;
		if( tapFunc != null ) tapFunc.Call(new object[0]);
		//开始点击
		stage = 1;
	}
	
	public new virtual void SetEnabled(bool _alive)//设置点击赋值
	{
		alive = _alive;
		
		//如果按钮无效，设置灰色，创建不可用状态
		if( !alive )
		{
			if( disableFunc != null ) disableFunc.Call(new object[0]);
			
			if( graphics != null ) graphics.color = disableColor;
		}
		// 有效恢复到原生状态
		else
		{
			if( enableFunc != null ) enableFunc.Call(new object[0]);
			
			if( graphics != null ) graphics.color = normalColor;
		}
	}
	
	
	public new virtual void Release()
	{
		if( releaseClip != null ) AudioManager.Instance().PlaySound(releaseClip);
		
		if( releaseFunc != null ) releaseFunc.Call(new object[0]);
		
		stage = 0;
	}
}
