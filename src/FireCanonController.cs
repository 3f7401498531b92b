/*
 * Runs a fire-cannon skill. Open spends the skill, starts the fire, shakes the camera and slides
 * the ship to local x -200 over fireInterval. Update counts toggle up to fireInterval. Finish then
 * slides the ship back to x 0, stops the fire and returns to stage 0. LevelUp copies the base
 * values onto the skill and the fire.
 */
using UnityEngine;
public class FireCanonController : MonoBehaviour {
	public AudioClip fireVoice;
	public FireExplosion fire;
	public WeaponFlag flag;
	public int damage;
	
	public float toggle;
	
	public ShipSkill skill;
	
	public int stage;
	
	public float baseInterval = 40;
	public GameObject up;
	
	public float fireInterval;
	public float baseRangeWidth;
	public float baseRangeLength;
	public int baseDamage;
	public float baseFireInterval;
	
	public CameraController cc;
	public GameObject ship;
	
	public void Awake () {
		if (skill!=null){
			skill.levelUpFunc = new CallableAction(LevelUp);
			skill.openFunc = new CallableAction(Open);
			skill.rebornFunc = new CallableAction(Reborn);
		}
		// The camera is cached here for the shake in Open.
		cc = CameraController.Instance();
	}
	
	public void Reborn () {
		gameObject.SetActive(true);
	}
	
	public void Start () {
	}
	
	public void Update () {
		if (stage==0){
			return;
		}else if (stage==1){
			if (toggle<fireInterval){
				toggle += TimerController.deltaTime;
			}else{
				Finish();
			}
		}else if (stage==2){
		}
	}
	
	public void Open () {
		if (stage==0 && skill.Fire ()) {
			toggle = 0;
			stage = 1;
			Fire ();
			// The shake lasts fireInterval, the same span as the firing stage.
			cc.ShakeCamera(5, fireInterval);
			iTween.MoveTo(ship, iTween.Hash("time", fireInterval, "x", -200, "islocal", true));
		}
	}
	
	public void Fire (){
		if (fireVoice!=null)
			AudioManager.Instance().PlayVoice(fireVoice);
		fire.Fire ();
	}
	
	public void Close () {
		stage = 0;
	}
	
	public void Finish () {
		// The return slide also takes fireInterval but starts as stage drops to 0, so Open can
		// begin again while the ship is still sliding back.
		iTween.MoveTo(ship, iTween.Hash("time", fireInterval, "x", 0, "islocal", true));
		fire.StopFire ();
		Close ();
	}
	
	public void LevelUp () {
		skill.interval = baseInterval;
		fire.damage = baseDamage;
		fireInterval = baseFireInterval;
		fire.rangeWidth = baseRangeWidth;
		fire.rangeLength = baseRangeLength;
	}
}
