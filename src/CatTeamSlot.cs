/*
 * One slot in the team bar. It shows a cat or an empty label and writes its choice back into the
 * shared team array. Start wires the button to Select. Select either runs an assigned releaseFunc
 * or opens the bar's cat select bar with this slot recorded as current. SetCat updates the team
 * entry and the visuals, then notifies the tutorial and the ship board.
 */
using UnityEngine;

[System.Serializable]
public class CatTeamSlot : MonoBehaviour
{
	public CustomButton btn;
	public WeaponType weapon;
	public exSprite graphics;
	public CatTeamBar catTeamBar;
	public int id;
	public CatDoor door;
	public bool alive;
	public exSpriteAnimation face;
	public exSpriteFont tEmpty;
	public bool locked;
	public GameObject lockObj;
	public Boo.Lang.ICallable releaseFunc;

	public virtual void SetLock (bool _locked){
		locked = _locked;
		if(locked){
			if(lockObj != null)
				lockObj.SetActive(true);
		}else{
			if(lockObj != null)
				lockObj.SetActive(false);
		}
	}

	public virtual void SetCat (WeaponType _type){
		// The face is hidden first, even for dead slots; SetGraphics may show it again.
		if(face != null)
			face.gameObject.SetActive(false);
         
		if(!alive)
			return;
		
		catTeamBar.catTeam.weapons[id] = _type;
		weapon = _type;
		if(_type != WeaponType.None){
			// With a door, SetGraphics is passed to CloseOpen as a callback instead of being
			// called now.
			if(door != null)
				door.CloseOpen(new CallableAction(this.SetGraphics));
			else
				SetGraphics();
			
			tEmpty.gameObject.SetActive(false);
		}else{
			if(door != null)
				door.CloseOpen();
				
			tEmpty.gameObject.SetActive(true);
		}
		
		if(catTeamBar.selectBox != null){
			catTeamBar.selectBox.gameObject.SetActive(false);
		}
		
		// During the Departure tutorial stage, the current tutorial is cast to TutorialDeparture
		// and told a team selection happened.
		if(TutorialManager.Instance().InTutorial(TutorialStage.Departure)){
			var tutorial = TutorialManager.Instance().curTutorial as TutorialDeparture;
			tutorial.SelectCatTeam();
		}
		
		if(catTeamBar.shipBoard != null)
			catTeamBar.shipBoard.RefreshShip();
	}
	
	public virtual void SetGraphics (){
		var wm = WeaponManager.Instance();
		// The weapon enum value indexes the manager's weapon list, and the avatar sprite comes
		// from the prefab's CatController.
		var cat = wm.weapons[(int)weapon].prefab.GetComponent(typeof(CatController)) as CatController;
		graphics.SetSprite(cat.avatar.atlas, cat.avatar.index, true);
		if(WeaponManager.Instance().catsMoodOn){
			// A locked slot keeps its face hidden, but the frame is still set to the current mood.
			if(!locked)
				face.gameObject.SetActive(true);
			face.SetFrame("CatFace", catTeamBar.wm.weapons[(int)weapon].mood);
		}
	}
	
	public virtual void UpdateCatFace (){
		if(weapon != WeaponType.None)
			face.SetFrame("CatFace", catTeamBar.wm.weapons[(int)weapon].mood);
	}
	
	public virtual void Select (){
		if(locked) return;
		if(!alive) return;
		
		// An assigned releaseFunc replaces the default behavior of opening the select bar.
		if(releaseFunc != null)
			releaseFunc.Call(new object[0]);
		else {
	        if(catTeamBar.selectBox != null){
				catTeamBar.selectBox.gameObject.SetActive(true);
				catTeamBar.selectBox.transform.position = transform.position + new Vector3(0, 0, 0.1f);
			}
			// Stores this slot on the bar as the current one before the select bar is shown.
			catTeamBar.teamSlot = this;
			catTeamBar.catSelectBar.SetTeam(catTeamBar.catTeam);
			catTeamBar.catSelectBar.ShowBar();
		}
	}
	
	public virtual void Start (){
		btn.releaseFunc = new CallableAction(this.Select);
	}
}
