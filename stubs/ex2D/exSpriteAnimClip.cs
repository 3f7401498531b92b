// Stand-in for ex2D's exSpriteAnimClip, an animation clip asset (only its name is used).
public class exSpriteAnimClip : UnityEngine.Object
{
}
