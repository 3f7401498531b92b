/*
 * Sequences a positron beam skill as a small state machine. Open moves from stage 0 to 1, fades in
 * the glow and slides the up and down parts out over one second. When the down tween completes,
 * iTween calls Fire by name, which enters stage 2 and starts the beam. Update counts toggle up to
 * positron.duration and then calls Finish. Finish fades the glow and slides the parts back after a
 * one-second delay, and that tween's completion calls Close to return to stage 0.
 */
using UnityEngine;

public class PositronGunController : MonoBehaviour
{
	public Positron positron;
	public int stage;
	public AudioClip fireVoice;
	public GameObject up;
	public GameObject down;
	public AlphaChange glow;
	public float toggle;
	public int cost = 2;
	public ShipSkill skill;
	public float baseInterval = 40;
	public float baseDuration;
	public int baseDamage;
	public AudioClip fireClip;

	
	public virtual void Awake () {
		if(skill != null){
			skill.levelUpFunc = new CallableAction(LevelUp);
			skill.openFunc = new CallableAction(Open);
			skill.rebornFunc = new CallableAction(Reborn);
		}
	}
	// Use this for initialization
	public virtual void Start () {
		
	}
	public virtual void Reborn () {
		gameObject.SetActive(true);
		stage = 0;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(stage == 0)
		{
			return;
		}else if(stage == 1)
		{

		}else if(stage == 2)
		{
			if(toggle < positron.duration)
			{
				toggle += TimerController.deltaTime;
			}else
			{
				Finish();
			}
		}
	}
	public virtual void Open () {
		if( stage == 0 && skill.Fire() ){
			toggle = 0;
			stage = 1;
			glow.FadeIn(1);
			// Running tweens on both parts are stopped first, so a leftover return tween does not
			// compete with the opening move.
			iTween.Stop(up);
			iTween.Stop(down);
			iTween.MoveTo(up, iTween.Hash("islocal", true, "x", 350, "y", 80, "time", 1));
			iTween.MoveTo(down, iTween.Hash("islocal", true, "x", 350, "y", -190, "time", 1, "oncompletetarget", gameObject, "oncomplete", "Fire"));
		}
	}
	public virtual void Close () {
		stage = 0;
	}
	public virtual void Finish () {glow.FadeOut(1);
		iTween.MoveTo(up, iTween.Hash("islocal", true, "x", 390, "y", 0, "time", 1, "delay", 1));
		iTween.MoveTo(down, iTween.Hash("islocal", true, "x", 390, "y", -120, "time", 1, "oncompletetarget", gameObject, "oncomplete", "Close", "delay", 1));

	}
	public virtual void Fire () {
		if(fireVoice != null)AudioManager.Instance().PlayVoice(fireVoice);
		stage = 2;
		// A beam that is already active is not reset; only the stage changes.
		if(!positron.gameObject.activeInHierarchy)
		{
			AudioManager.Instance().PlaySFX(fireClip);
			positron.Reset();
		}
	}
	public virtual void LevelUp () {
		skill.interval = baseInterval;
		positron.damage = baseDamage;
		positron.duration = baseDuration;
	}
}
