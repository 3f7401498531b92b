/*
 * Ties a ship skill to an animated beam attack. Open spends the skill and plays the attack
 * animation only while stage is 0. Finish clears the animator and resets stage so Open can fire
 * again.
 */
using UnityEngine;
public class BeamWeaponController : MonoBehaviour {
	public BeamWeapon[] beamWeapons;
	public Animator anim;
	public int stage;
	
	public ShipSkill skill;
	
	public void Awake () {
		if (skill!=null){
			skill.levelUpFunc = new CallableAction(LevelUp);
			skill.openFunc = new CallableAction(Open);
			skill.rebornFunc = new CallableAction(Reborn);
		}
	}
	
	public void Start () {
	}
	
	public void Update () {
	}
	
	public void Fire () {
		anim.Play("Ship6Attack");
	}
	
	public void Reborn () {
		gameObject.SetActive(true);
		// An attack cut off by the ship's death never finishes.
		stage = 0;
	}
	
	public void Finish () {
		anim.Play(string.Empty);
		stage = 0;
	}
	
	public void Open () {
		if (stage==0 && skill.Fire ()) {
			this.Fire();
			stage = 1;
		}
	}
	
	public void LevelUp () {
	}
}
