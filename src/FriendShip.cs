/*
 * Puts a cat weapon of the configured type into an equip slot when Battle is called, replacing any
 * cat already there. It then deactivates itself once the slot's drag is marked empty.
 */
using UnityEngine;

public class FriendShip : MonoBehaviour {
	public EquipSlot equip;
	public WeaponType type;
	public WeaponManager wm;
	public InputManager im;
	public int stage=0;

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	public virtual void Reset(){
		stage=0;
		// Reset destroys whatever weapon object the slot holds and hides this object.
		Object.Destroy(equip.weaponObj);
		gameObject.SetActive(false);
	}

	public virtual void Battle(){
		Weapon tempWeapon=wm.weapons[(int)type];
		if(equip.weaponObj!=null){
			// A cat of a different type keeps its die callback and is combined-checked first. A
			// cat of the same type has its dieFunc cleared, so dying does not call anything.
			if(equip.weapon.type!=tempWeapon.type){
				im.CheckCombine(tempWeapon.type);
				equip.cat.Die();
			}
			else{
				equip.cat.dieFunc=null;
				equip.cat.Die();
			}
		}
		GameObject cat=Object.Instantiate(tempWeapon.prefab,equip.transform.position,equip.transform.rotation) as GameObject;
		cat.transform.parent=equip.transform;
		CatController cc=cat.GetComponent(typeof(CatController)) as CatController;
		equip.cat=cc;
		// The new cat lives for wm.catLife, calls equip.Sell when it dies, aims at the input
		// manager's target and takes the weapon's current level.
		cc.LifeTime=wm.catLife;
		cc.dieFunc=new CallableAction(equip.Sell);
		cc.SetTarget(im.target);
		cc.LevelUp(wm.weapons[(int)tempWeapon.type].GetLevel());
		equip.weaponObj=cat;
		equip.weapon=tempWeapon;
		// Marks the slot as occupied; Update retires this object when this flag turns true again.
		equip.drag.empty=false;
		im.CheckCombine(tempWeapon.type);
		stage=1;
	}

	// Update is called once per frame
	public virtual void Update () {
		if(stage==0)
			return;
		if(stage==1){
			if(equip.drag.empty){
				stage=0;
				gameObject.SetActive(false);
				return;
			}
		}
	}
}
