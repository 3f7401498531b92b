/*
 * Timed shield skill. When idle and the skill fires, Open fades the shield sprite in and enables
 * its collider, and Update closes it after duartion seconds. Every frame Update copies the
 * collider's enabled flag into the player's shielding flag, so that flag follows the collider.
 */
using UnityEngine;

public class ShieldController : MonoBehaviour
{
	public exSprite shield;
	public float toggle;
	public int stage;
	public float duartion = 5f;
	public AudioClip fieldSound;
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
	// Use this for initialization
	public virtual void Start () {
		shield.collider.enabled = false;
	}
	public virtual void Reborn () {
		gameObject.SetActive(true);
		CloseShield();
	}
	public virtual void Open () {
		if( stage == 0 && skill.Fire() ){
			stage = 1;
			toggle = 0;
			TweenHelper.FadeTo(shield.gameObject, 0.5f, 0.4f);
			shield.collider.enabled = true;
			AudioManager.Instance().PlaySFX( fieldSound );
		}
	}
	public virtual void CloseShield () {
		stage = 0;
		TweenHelper.FadeTo(shield.gameObject, 0.5f, 0);
		shield.collider.enabled = false;
	}
	// Update is called once per frame
	public virtual void Update () {
		if(stage == 0)
		{
		}else if(stage == 1)
		{
			if(toggle < duartion)
			{
				toggle += TimerController.deltaTime;
				// True only on the frame when toggle crosses 80% of duartion (4 s of 5); it then
				// starts a ping-pong fade that flickers the shield until it closes.
				if(toggle > duartion * .8f && toggle - TimerController.deltaTime <= duartion * .8f)
				{
					Color shieldColor = shield.color;
					shieldColor.a = 0.4f;
					shield.color = shieldColor;
					TweenHelper.FadeTo(shield.gameObject, .1f, .2f, iTween.LoopType.pingPong);
				}
			}else
			{
				CloseShield();
			}
		}
		PlayerController player = PlayerController.Instance();
		player.shielding = shield.collider.enabled;

	}
	public virtual void LevelUp () {
		skill.interval = baseInterval;
		duartion = baseDuration;
	}
}
