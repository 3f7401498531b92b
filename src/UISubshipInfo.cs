/*
 * One entry of the subship list. It shows a cat avatar and its subship picture, dims the subship,
 * icon and arrow when the cat is not in the team, and darkens the cat with an unknown label when
 * the cat is not bought.
 */
using UnityEngine;
using Boo.Lang;


public class UISubshipInfo : MonoBehaviour {
	
	public exSprite	catSprite;
	public exSprite	subshipSprite;
	
	public exSpriteFont unknownText;
	public exSprite	arrowSprite;
	
	public exSprite	iconSprite;
	
	public CustomButton	iconBtn;
	
	public virtual void SetInfo(WeaponType _weapon, exSprite _subshipSprite, bool _catInTeam, bool _catBought, ICallable _iconReleaseFunc)
	{
		WeaponManager 	wm = WeaponManager.Instance();
		
		// The avatar comes from WeaponManager, indexed by the weapon type's numeric value.
		if(catSprite != null)
			catSprite.SetSprite(wm.weapons[(int)_weapon].GetAvatar().atlas,
								wm.weapons[(int)_weapon].GetAvatar().index,
							 	true);
		
		if(subshipSprite != null && _subshipSprite != null)
			subshipSprite.SetSprite(_subshipSprite.atlas,
									_subshipSprite.index,
									true);
                                          
		if(_catInTeam)
		{
			ShowSubship();
			iconSprite.gameObject.SetActive(true);
			
			arrowSprite.color = new Color(0/255f, 255/255f, 150/255f);
			// Only a cat in the team gets the intro action; otherwise the button's action is set
			// to null.
			iconBtn.releaseFunc = _iconReleaseFunc;
			
		}
		else
		{	
			HideSubship();
			iconSprite.gameObject.SetActive(false);
			
			arrowSprite.color = new Color(40/255f, 82/255f, 105/255f);
			iconBtn.releaseFunc = null;
			
		}
		
		if(_catBought)	ShowCatSlot();
		else HideCatSlot();
	}
	
	void ShowCatSlot()
	{
		// The colour is set in full and then its alpha is overwritten, giving opaque white here
		// and black at 0.4 alpha in HideCatSlot.
		catSprite.color = Color.white;
		
		float _a 	= 1;
		var _color 	= catSprite.color;
		_color.a 	= _a;
		catSprite.color = _color;
		
		unknownText.gameObject.SetActive(false);
	}
	
	void HideCatSlot()
	{
		catSprite.color = Color.black;
		
		float _a 	= 0.4f;
		var _color 	= catSprite.color;
		_color.a 	= _a;
		catSprite.color = _color;
		
		unknownText.gameObject.SetActive(true);
	}
	
	void ShowSubship()
	{
		subshipSprite.color = new Color(1, 1, 1, 1);
	}
	
	void HideSubship()
	{
		subshipSprite.color = new Color(0, 0, 0, 150/255f);
	}
}
