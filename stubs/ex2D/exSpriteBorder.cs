// Stand-in for ex2D's exSpriteBorder: a nine-sliced sprite keeping its border, atlas and index.
public class exSpriteBorder : exSpriteBase
{
	exGUIBorder border;
	exAtlas borderAtlas;
	int borderIndex;

	public exGUIBorder guiBorder
	{
		get { return border; }
	}

	public exAtlas atlas
	{
		get { return borderAtlas; }
	}

	public int index
	{
		get { return borderIndex; }
	}

	public void SetBorder(exGUIBorder guiBorder, exAtlas atlas, int index)
	{
		border = guiBorder;
		borderAtlas = atlas;
		borderIndex = index;
	}
}
