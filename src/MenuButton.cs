// A menu button (the result screen's mission OK button).
[System.Serializable]
public class MenuButton : CustomButton
{
}
