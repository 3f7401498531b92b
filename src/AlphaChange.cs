/*
 * Drives the alpha of either a sprite or a font component, chosen by isFont, which Awake uses to
 * pick which component to fetch and Reset sets from whichever component exists. Hide and Show set
 * alpha at once and stop any fade. FadeIn and FadeOut set a starting alpha and a signed per-second
 * speed, which Update then applies each frame and clamps to 0..1. With pingPong on, Update ignores
 * speed and sets alpha from a sine of real time instead. For fonts the top color's alpha is the
 * master value, copied to the bottom, outline and shadow colors.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AlphaChange : MonoBehaviour {
	public float speed;
	public exSprite exsprite;
	public bool isFont;
	public exSpriteFont exfont;
	public float max = 1.0f;
	public bool pingPong;
	public float offset;
	public float frequent = 1.0f;
	public bool randomOffset;
	public float factor = 1.0f;
	public bool notResetFade;

	/// <summary>
	/// Color is a struct, so this changes only the local copy and returns it; callers must assign
	/// the result back for the change to take effect.
	/// </summary>
	private static Color WithAlpha (Color _color, float _alpha)
	{
		_color.a = _alpha;
		return _color;
	}

	public void Awake ()
	{
		if(isFont)
			exfont = this.GetComponent(typeof(exSpriteFont)) as exSpriteFont;
		else
			exsprite = this.GetComponent(typeof(exSprite)) as exSprite;
		
		if(randomOffset == true)
			offset = UnityEngine.Random.Range(0f, 1.5707964f);
	}
	
	public void Reset ()
	{
		// Fills both references and sets isFont from whether a font component is present, so
		// isFont follows the object's components.
		exfont = this.GetComponent(typeof(exSpriteFont)) as exSpriteFont;
		exsprite = this.GetComponent(typeof(exSprite)) as exSprite;		
		
		if(exfont != null)
			isFont = true;
		else
			isFont = false;
	}
	
	public void Start ()
	{
	}
	
	public void Hide ()
	{
		speed = 0;
		if(isFont == true){
			exfont.topColor = WithAlpha(exfont.topColor, 0);
			// Reads topColor.a after it was just assigned, so the other three colors take the new
			// alpha.
			exfont.botColor = WithAlpha(exfont.botColor, exfont.topColor.a);
			exfont.outlineColor = WithAlpha(exfont.outlineColor, exfont.topColor.a);
			exfont.shadowColor = WithAlpha(exfont.shadowColor, exfont.topColor.a);
		}
		else exsprite.color = WithAlpha(exsprite.color, 0);
	}
	
	public void Show ()
	{
		speed = 0;
		if(isFont == true){
			exfont.topColor = WithAlpha(exfont.topColor, 1);
			exfont.botColor = WithAlpha(exfont.botColor, exfont.topColor.a);
			exfont.outlineColor = WithAlpha(exfont.outlineColor, exfont.topColor.a);
			exfont.shadowColor = WithAlpha(exfont.shadowColor, exfont.topColor.a);
		}
		else exsprite.color = WithAlpha(exsprite.color, 1);
	}
	
	public void FadeIn (float _time){
		if(isFont == true){
			// With notResetFade set, the fade continues from the current alpha instead of starting
			// at zero.
			if(notResetFade == false){
			exfont.topColor = WithAlpha(exfont.topColor, 0);
			exfont.botColor = WithAlpha(exfont.botColor, exfont.topColor.a);
			exfont.outlineColor = WithAlpha(exfont.outlineColor, exfont.topColor.a);
			exfont.shadowColor = WithAlpha(exfont.shadowColor, exfont.topColor.a);
			}
		} else if(notResetFade == false)
			exsprite.color = WithAlpha(exsprite.color, 0);
		
		// A _time of 2 gives a speed of 0.5, so Update takes alpha from 0 to 1 in two seconds.
		speed = 1 / _time;
	}
	
	public void FadeOut (float _time){
		if(isFont == true){
			exfont.topColor = WithAlpha(exfont.topColor, 1);
			exfont.botColor = WithAlpha(exfont.botColor, exfont.topColor.a);
			exfont.outlineColor = WithAlpha(exfont.outlineColor, exfont.topColor.a);
			exfont.shadowColor = WithAlpha(exfont.shadowColor, exfont.topColor.a);
		} else
			exsprite.color = WithAlpha(exsprite.color, 1);
		
		// FadeOut always starts from full alpha, since unlike FadeIn it has no notResetFade check.
		speed = -1 / _time;
	}
	
	public void Update ()
	{
		if(pingPong == true){
			if(isFont == true){
				// Alpha runs between 0 and factor and is not clamped here; with factor 1, frequent
				// 1 and time plus offset equal to 1.0, alpha is |sin 1|, about 0.84.
				exfont.topColor = WithAlpha(exfont.topColor, factor * Mathf.Abs(Mathf.Sin(frequent * (Time.realtimeSinceStartup + offset))));

				exfont.botColor = WithAlpha(exfont.botColor, exfont.topColor.a);
				exfont.outlineColor = WithAlpha(exfont.outlineColor, exfont.topColor.a);
				exfont.shadowColor = WithAlpha(exfont.shadowColor, exfont.topColor.a);
			}else {
				exsprite.color = WithAlpha(exsprite.color, factor * Mathf.Abs(Mathf.Sin(frequent * (Time.realtimeSinceStartup + offset))));
			}
		}
		else{
			if(isFont == true){
				exfont.topColor = WithAlpha(exfont.topColor, exfont.topColor.a + speed * TimerController.realDeltaTime);
				
				// Clamping stops the fade at 0 or 1 even though speed stays non-zero.
				exfont.topColor = WithAlpha(exfont.topColor, Mathf.Clamp01(exfont.topColor.a));
				exfont.botColor = WithAlpha(exfont.botColor, exfont.topColor.a);
				exfont.outlineColor = WithAlpha(exfont.outlineColor, exfont.topColor.a);
				exfont.shadowColor = WithAlpha(exfont.shadowColor, exfont.topColor.a);
			}else {
				exsprite.color = WithAlpha(exsprite.color, exsprite.color.a + speed * TimerController.realDeltaTime);
				exsprite.color = WithAlpha(exsprite.color, Mathf.Clamp01(exsprite.color.a));
			}
		}
	}
	
	public void Main ()
	{
	}
}
