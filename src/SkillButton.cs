/*
 * Drives the look of a skill button from the state of its CustomButton. Awake registers
 * EnableButton and DisableButton as the button's enable and disable callbacks, and OnEnable syncs
 * the visuals to btn.alive when the object becomes active. Enabling flashes, opens the door
 * animation, shows ready particles and whitens the icon; disabling reverses the last three.
 */
using UnityEngine;

[System.Serializable]
public class SkillButton : MonoBehaviour {
	public exSprite icon;
	public CustomButton btn;
	public exSprite HPCircle;
	public exSpriteFont tCount;
	public exSpriteAnimation door;
	public FlashBar flashing;
	public GameObject readyPtc;

	public SkillButton(){
	}

	public virtual void OnEnable(){
		if (btn.alive == true)
			EnableButton();
		else
			DisableButton();
	}

	public virtual void SetIcon(exSprite _icon){
		// Copies only the atlas and sprite index from the given sprite.
		icon.SetSprite(_icon.atlas, _icon.index, true);
	}
	
	public virtual void SetCount(int _count){
		tCount.text = string.Format("x{0}", _count);
		// A count of zero greys the button out, but a nonzero count does not re-enable it.
		if (_count == 0)
			DisableButton();
	}
	
	public virtual void EnableButton(){
		flashing.Flash();
		door.Play("SkillButtonOpen");
		readyPtc.SetActive(true);
		icon.color = Color.white;
	}
	
	public virtual void DisableButton(){
		door.Play("SkillButtonClose");
		readyPtc.SetActive(false);
		icon.color = Color.gray;
	}
	
	public virtual void Awake(){
		btn.disableFunc = new CallableAction(DisableButton);
		btn.enableFunc = new CallableAction(EnableButton);
	}
}
