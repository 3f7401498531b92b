// Stand-in for ex2D's exSpriteFont: keeps its text and colours.
using UnityEngine;

public class exSpriteFont : exSpriteBase
{
	string fontText = "";
	Color top = Color.white, bot = Color.white, outline = Color.black, shadow = Color.black;

	public string text
	{
		get { return fontText; }
		// Only stored; ex2D redraws the text.
		set { fontText = value; }
	}

	public Color topColor
	{
		get { return top; }
		set { top = value; }
	}

	public Color botColor
	{
		get { return bot; }
		set { bot = value; }
	}

	public Color outlineColor
	{
		get { return outline; }
		set { outline = value; }
	}

	public Color shadowColor
	{
		get { return shadow; }
		set { shadow = value; }
	}
}
