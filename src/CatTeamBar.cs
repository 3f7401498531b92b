/*
 * Builds a horizontal row of team slots, one per entry in the team's weapon array, and keeps the
 * shared references (select bar, ship board, highlight box, weapon data) that the slots reach back
 * through. UpdateTeam stores a team and rebuilds the row. SetLock only takes effect on the next
 * rebuild. SetReleaseFunction reaches only the slots that exist when it is called.
 */
using UnityEngine;

[System.Serializable]
public class CatTeamBar : MonoBehaviour
{
	public Database data;
	public GameObject teamSlotObj;
	public CatSelectBar catSelectBar;
	public ShipBoard shipBoard;
	public CatTeamSlot[] teamSlots;
	public CatTeamSlot teamSlot;
	public CatTeam catTeam;	
	public WeaponManager wm;
	public AlphaChange selectBox;
	public int slotCount;
	public bool locked;
	public float width = 200;
	public float scale = 1;
	
	public virtual void Awake (){
		wm = WeaponManager.Instance();
		data = Database.Instance();
	}
	
	public virtual void SetLock (bool _locked){
		locked = _locked;
	}
	
	public virtual void UpdateTeam (CatTeam _team){
		catTeam = _team;
		RefreshTeam();
	}	
	
	public virtual void RefreshTeam (){
		var i = 0;
		// Entries are null-checked before destroying, and a null teamSlots array would throw here.
		for(i=0; i<teamSlots.Length; i++){
			if(teamSlots[i] != null)
				Object.Destroy(teamSlots[i].gameObject);
		}
		teamSlots = new CatTeamSlot[catTeam.weapons.Length];
		
		i = 0;
		for(i=0; i<catTeam.weapons.Length; i++){
			var cat = (Instantiate(teamSlotObj, transform.position, Quaternion.identity) as GameObject).GetComponent(typeof(CatTeamSlot)) as CatTeamSlot;
			
			cat.alive = true;
			// When the bar is locked, only slots holding a weapon are locked; empty slots stay
			// selectable.
			if(locked){
				if(catTeam.weapons[i] != WeaponType.None){
					cat.SetLock(true);
				}else{
					cat.SetLock(false);
				}
			}else{
				cat.SetLock(false);
			}
			cat.catTeamBar = this;
			// alive, catTeamBar and id must be set before SetCat, which returns early for dead
			// slots and writes into catTeamBar.catTeam.weapons[id].
			cat.id = i;
			cat.SetCat(catTeam.weapons[i]);
			cat.transform.parent = transform;
			var pos = cat.transform.localPosition;
			pos.x = width * i;
			cat.transform.localPosition = pos;
			var size = cat.transform.localScale;
			size.x = scale;
			cat.transform.localScale = size;
			size = cat.transform.localScale;
			size.y = scale;
			cat.transform.localScale = size;
			teamSlots[i] = cat;
		}
		var barPos = transform.localPosition;
		// Centers the row on the parent: with width 200 and three weapons, slots sit at 0, 200 and
		// 400, and the bar moves to x = -200.
		barPos.x = -(width * (catTeam.weapons.Length-1) * 1.0f)/2;
		transform.localPosition = barPos;
	}
	
	public virtual void SetReleaseFunction (Boo.Lang.ICallable _func){
		var i = 0;
		for(i=0; i<teamSlots.Length; i++){
			teamSlots[i].releaseFunc = _func;
		}
	}
}
