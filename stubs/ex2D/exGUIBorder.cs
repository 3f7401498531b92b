// Stand-in for ex2D's exGUIBorder, a border (nine-slice) asset (only passed around).
public class exGUIBorder : UnityEngine.Object
{
}
