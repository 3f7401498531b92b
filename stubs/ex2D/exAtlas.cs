// Stand-in for ex2D's exAtlas, a sprite atlas asset (only passed around).
public class exAtlas : UnityEngine.Object
{
}
