/*
 * Skill that asks the WeaponManager to refresh the weapon slots whenever the ShipSkill allows
 * firing; LevelUp only resets the cooldown to baseInterval.
 */
using UnityEngine;

public class SlotController : MonoBehaviour
{
	public int stage;
	public ShipSkill skill;
	public float baseInterval = 20;
	public float baseDuration = 5f;

	public virtual void Awake () {
		if(skill != null){
			skill.levelUpFunc = new CallableAction(LevelUp);
			skill.openFunc = new CallableAction(Open);
			skill.rebornFunc = new CallableAction(Reborn);
		}
	}
	public virtual void Open () {
		if( skill.Fire() ){
			WeaponManager.Instance().RefreshSlots();
		}
	}
	public virtual void Start () {
		
	}
	public virtual void Reborn () {
		gameObject.SetActive(true);
	}
	public virtual void LevelUp () {
		skill.interval = baseInterval;
	}
}
