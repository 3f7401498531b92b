/*
 * Plays an animated warning panel. Show widens the box, stage 2 raises it and reveals the graphic
 * for enemyType, stage 3 flashes the text for interval seconds, and stage 4 collapses it back to
 * idle stage 0. Reset jumps straight to the hidden idle state.
 */
using System;
using UnityEngine;

[Serializable]
public class WarningBox : MonoBehaviour
{
	public exSprite[] enemyGraphics;
	public EnemyType enemyType;
	public exSprite alertbox;
	public exSpriteFont alertText;
	public float toggle;
	public float interval;
	
	
	public int stage;
	public float flashToggle;
	public float flashInterval;

	public WarningBox()
	{
		interval = 5;
	}
	
	public virtual void  Awake()
	{
		HideAll();
		alertbox.renderer.enabled = false;
		alertText.renderer.enabled = false;
	}

	
	public virtual void  Start()
	{
		
	}

	
	public virtual void  Show(EnemyType _type)
	{
		enemyType = _type;
		// The sound comes from the clip on this object's AudioSource.
		AudioManager.Instance().PlaySFX( audio.clip);
		alertbox.renderer.enabled = true;
		// The box opens from zero width at a height of 0.5.
		alertbox.scale = new Vector2(0,alertbox.scale.y);
		alertbox.scale = new Vector2(alertbox.scale.x,0.5f);
		stage = 1;
	}
		
	public virtual void  HideAll()
	{
		for (int i = 0 ;i < enemyGraphics.Length;++i)
		{
			enemyGraphics[i].gameObject.SetActive(false);		
		}
	}
		
	public virtual void  Reset()
	{
		HideAll();
		alertbox.scale = new Vector2(alertbox.scale.x,0);
		alertText.renderer.enabled = false;
		alertbox.renderer.enabled = false;
		stage = 0;
		toggle = 0;
	}
	
	public virtual void  ShowGraphics()
	{
		for(int i = 0;i < enemyGraphics.Length;++i)
		{
			// Only the graphic whose index equals the enemy type is shown; a type past the end of
			// the array shows none.
			if (i == (int)enemyType)
				enemyGraphics[i].gameObject.SetActive(true);
		}
	}

	
	public virtual void  Update()
	{
		if (stage == 1)
		{
			if (alertbox.scale.x < 32)
			{
				// Width grows 128 per second, so reaching 32 takes about a quarter second; height
				// then grows at the same rate to 40.
				float d = alertbox.scale.x + 128 * TimerController.deltaTime;
				alertbox.scale = new Vector2(d,alertbox.scale.y);
			}else
			{
				stage = 2;
			}
		}else if (stage == 2)
		{
			if (alertbox.scale.y < 40)
			{
				float d = alertbox.scale.y + 128 * TimerController.deltaTime;
				alertbox.scale = new Vector2(alertbox.scale.x,d);
				
			}else
			{
				stage = 3;
				ShowGraphics();
			}
			
		}else if (stage == 3)
		{
			if (flashToggle < flashInterval)
				flashToggle += TimerController.deltaTime;
			else
			{
				flashToggle = 0;
				// Toggles the text every flashInterval seconds while toggle counts up to interval.
				alertText.renderer.enabled = !alertText.renderer.enabled;
			}
			if (toggle < interval)
			{
				toggle += TimerController.deltaTime;
			}else
			{
				toggle = 0;
				stage = 4;	
				HideAll();
				alertText.renderer.enabled = false;
			}
		}else if (stage == 4)
		{
			if (alertbox.scale.y > 0)
			{
				// Height shrinks at 128 per second and is snapped to exactly 0 once it is no
				// longer positive.
				float d = alertbox.scale.y - 128 * TimerController.deltaTime;
				alertbox.scale = new Vector2(alertbox.scale.x,d);
			}else
			{
				alertbox.scale = new Vector2(alertbox.scale.x,0);	
				alertbox.renderer.enabled = false;
				stage = 0;
			}
		}
	}

	
	public virtual void  Main()
	{
	}
}
