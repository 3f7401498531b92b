/*
 * When enabled, sets the guard head frame from the level of weapons entry 14: frame 0 up to level
 * 2, 1 up to 6, otherwise 2.
 */
using UnityEngine;
/// <summary>
/// Rich cat preview.
/// </summary>
public class RichCatPreview : MonoBehaviour {
	public exSpriteAnimation guardHead;
	
	public void OnEnable () {
		
		int level = WeaponManager.Instance().weapons[14].GetLevel();
		if (level<=2)
			guardHead.SetFrame("Cat16_Guard", 0);
		else if (level<7)
			guardHead.SetFrame("Cat16_Guard", 1);
		else
			guardHead.SetFrame("Cat16_Guard", 2);
	}
}
