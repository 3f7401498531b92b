/*
 * Skill that heals the player by HPAdd, punches the health bar's scale and plays a sound each time
 * the ShipSkill allows firing; LevelUp resets the cooldown and the heal amount to their base
 * values.
 */
using UnityEngine;

public class HealthController : MonoBehaviour
{
	public int stage;
	public AudioClip healthSound;
	public ShipSkill skill;

	public float baseInterval = 20;
	public float baseHPadd = 500;
	public float HPAdd;


	// Use this for initialization
	public virtual void Awake () {
		if(skill != null){
			skill.levelUpFunc = new CallableAction(LevelUp);
			skill.openFunc = new CallableAction(Open);
			skill.rebornFunc = new CallableAction(Reborn);
		}
	}
	
	public virtual void Open () {
		// skill.Fire() gates the whole effect, so nothing happens when it returns false.
		if( skill.Fire() ){
			iTween.PunchScale(PlayerController.Instance().bar.gameObject, new Vector3(1.05f, 1.05f, 5f), 1f);
			PlayerController.Instance().Heal(HPAdd);
			AudioManager.Instance().PlaySFX( healthSound );
		}
	}
	public virtual void Start () {
		
	}
	public virtual void Reborn () {
		gameObject.SetActive(true);
	}
	public virtual void LevelUp () {
		skill.interval = baseInterval;
		HPAdd = baseHPadd;
	}
}
