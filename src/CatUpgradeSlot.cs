/*
 * Shows one cat in a menu list. Unbought cats appear as a dimmed black silhouette with an unknown
 * label; bought cats appear in full color with an optional mood face and a new badge. Unity runs
 * Awake before OnEnable, so wm is ready when OnEnable styles the slot. A tap opens the cat detail
 * menu for bought cats and a message for others. Unlock marks the cat bought and saves at once.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class CatUpgradeSlot : MonoBehaviour
{
	public WeaponType weapon;
	public exSprite graphic;
	public CustomButton btn;
	private WeaponManager wm;
	private Database data;
	public GameObject textNew;
	public exSpriteAnimation face;
	public exSpriteFont unknown;
	public CatMenuSlotList catMenuSlotList;
	public SelectUI selectUI;
	public int catIndex;
	
	public virtual void Awake (){
		wm = WeaponManager.Instance();
		data = Database.Instance();
	}
	
	public virtual void OnEnable (){
		graphic.SetSprite(wm.weapons[(int)weapon].GetAvatar().atlas, wm.weapons[(int)weapon].GetAvatar().index, true);
		if(wm.weapons[(int)weapon].itemState != ItemState.Bought){
			// Black with alpha 0.4 gives the color (0, 0, 0, 0.4).
			graphic.color = Color.black;
			var alpha = 0.4F;
			var color = graphic.color;
			color.a = alpha;
			graphic.color = color;
			unknown.gameObject.SetActive(true);
			face.gameObject.SetActive(false);
			HideNew();
		}else{
			graphic.color = Color.white;
			unknown.gameObject.SetActive(false);
			if(WeaponManager.Instance().catsMoodOn){
				face.gameObject.SetActive(true);
				face.SetFrame("CatFace", WeaponManager.Instance().weapons[(int)weapon].mood);
			}else
				face.gameObject.SetActive(false);
			
			// The badge shows only when newGet equals exactly 1.
			if(wm.weapons[(int)weapon].newGet == 1)
				ShowNew();
			else
				HideNew();
		}
	}

	
	public virtual void Start (){
		btn.releaseFunc = new CallableAction(this.ShowUpgrade);
	}
	
	public virtual void Update (){
		// Update refreshes the face frame every frame while moods are on, but never hides it;
		// hiding is left to OnEnable.
		if(WeaponManager.Instance().catsMoodOn && wm.weapons[(int)weapon].itemState == ItemState.Bought){
			face.gameObject.SetActive(true);
			face.SetFrame("CatFace", WeaponManager.Instance().weapons[(int)weapon].mood);
		}
	}
	
	public virtual bool HasBought (){
		// Equivalent to itemState == Bought.
		return (wm.weapons[(int)weapon].itemState != ItemState.Bought ? 0 : 1) != 0;
	}
	
	public virtual void ShowUpgrade (){
		// Taps are ignored while the list is released with its move unfinished, or when IsMoved
		// reports movement.
		if(catMenuSlotList != null){
			if(catMenuSlotList.isReleased && !catMenuSlotList.moveDone)
				return;
			if(catMenuSlotList.IsMoved())
				return;
		}

		if(wm.weapons[(int)weapon].itemState == ItemState.Bought){			
			if(catMenuSlotList != null){
				catMenuSlotList.selectedCat = weapon;
				// selectedCat is set before the message so the ChangeSelectCat handler sees the
				// new cat.
				catMenuSlotList.SendMessage("ChangeSelectCat");
			}
			
			MenuSystem.Instance().catsMenu.SetCat(weapon);
			MenuSystem.Instance().catsMenu.SlideToCatsDetailMenu();
			
		}else{
			// If tutorials[2] is 0, or the SlotCat tutorial is active, the message gets a button
			// that slides to the slot menu and custom yes/no labels; otherwise it is a plain
			// message.
			if(Database.Instance().tutorials[2] == 0 || TutorialManager.Instance().InTutorial(TutorialStage.SlotCat) ){
				MessageManager.Instance().AddMessage(Language.Get("Message","Menu"), Language.Get("GetNewCatTip","Tip"), new CallableAction(MenuSystem.Instance().catsMenu.SlideToSlotMenu));
				MessageManager.Instance().SetYNDisplay(Language.Get("GotoSlot", "Menu"), Language.Get("I SEE", "Menu"));
			}else
				MessageManager.Instance().AddMessage(Language.Get("Message","Menu"), Language.Get("GetNewCatTip","Tip"));
		}
		// The parent's CatsMenuController index is updated whether or not the cat was bought.
		var ccm = catMenuSlotList == null ? null : (CatsMenuController) catMenuSlotList.gameObject.transform.parent.GetComponent(typeof(CatsMenuController));
		if(ccm != null)
			ccm.curIndex = catIndex;
	}
	
	public virtual void ShowNew (){
		textNew.gameObject.SetActive(true);
	}
	
	public virtual void HideNew (){
		textNew.gameObject.SetActive(false);
	}
	
	public virtual void Unlock (){
		graphic.gameObject.SetActive(true);
		WeaponManager.Instance().weapons[(int)weapon].itemState = ItemState.Bought;
		ShowNew();
		Database.Instance().Save();
	}
}
