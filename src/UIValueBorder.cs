/*
 * Shows a fraction as the width of a sprite border, measured against the border's width when first
 * used.
 */
using UnityEngine;

public class UIValueBorder : UIValue {
	
	public exSpriteBorder	border;
	
	float	maxWidth;
	
	public override void SetValue (float _percentage)
	{
		base.SetValue (_percentage);

		if(maxWidth == 0) Init();
		
		// The input is clamped to 0..1 and the width never drops below 200; e.g. 0.1 of 1000 gives
		// 200.
		_percentage = Mathf.Clamp(_percentage, 0, 1);
		
		border.width = Mathf.Clamp(maxWidth * _percentage, 200, maxWidth);
	}
	
	void Init()
	{
		if(border == null)
		{
			border = GetComponent(typeof(exSpriteBorder)) as exSpriteBorder;
			
			if(border == null) return;
		}
		
		maxWidth = border.width;
	}
}
