// Stand-in for ex2D's exSpriteBase: a plane with a scale and a colour.
using UnityEngine;

public class exSpriteBase : exPlane
{
	Vector2 spriteScale = new Vector2(1, 1);
	Color spriteColor = Color.white;

	public Vector2 scale
	{
		get { return spriteScale; }
		set { spriteScale = value; }
	}

	public Color color
	{
		get { return spriteColor; }
		set { spriteColor = value; }
	}
}
