// Stand-in for ex2D's exSprite: keeps the atlas and index of the sprite it shows.
public class exSprite : exSpriteBase
{
	exAtlas spriteAtlas;
	int spriteIndex;

	public exAtlas atlas
	{
		get { return spriteAtlas; }
	}

	public int index
	{
		get { return spriteIndex; }
	}

	public void SetSprite(exAtlas atlas, int index, bool useTextureSize)
	{
		spriteAtlas = atlas;
		spriteIndex = index;
	}
}
