/*
 * Runs a timed boost skill. Open, outside boss battles and only when the skill fires, pushes the
 * player forward, shakes the camera, boosts enemies and fades in a shield. Update then counts the
 * boost time and spawns straight-path enemies during its first third. At the end it resets the
 * boost state and fades the shield out.
 */
using UnityEngine;
public class BoostController : MonoBehaviour {
	public float toggle;
	public int stage;

	public float duartion=5.0f;
	
	public AudioClip boostSound;
	
	public ShipSkill skill;
	public float baseInterval = 20;
	public float baseDuration = 5.0f;
	
	public float generateToggle;
	public float generateInterval = 0.2f;
	
	public exSprite boostShield;
	
	public void Awake () {
		if (skill!=null){
			skill.levelUpFunc = new CallableAction(LevelUp);
			skill.openFunc = new CallableAction(Open);
			skill.rebornFunc = new CallableAction(Reborn);
		}
	}
	
	public void Start () {
		Color color = boostShield.color;
		color.a = 0;
		boostShield.color = color;
	}
	
	public void OnDestroy () {
		TweenHelper.Stop(PlayerController.Instance().gameObject);
	}
	
	public void Update () {
		if (stage==0){
			return;
		}else if (stage==1){
			if (toggle<duartion){
				toggle += TimerController.deltaTime;
				// With duartion 5 and generateInterval 0.2, spawning runs for about 1.67 s, about
				// one enemy per 0.2 s.
				if (toggle<duartion/3){
					generateToggle += TimerController.deltaTime;
					if (generateToggle>generateInterval){
						EnemyManager.Instance().GenerateEnemy(EnemyType.EnemyMSGun, Vector3.zero, EnemyPath.Straight, true, 0,1);
						// Subtracting instead of zeroing keeps the leftover time, so the spawn
						// rate holds across uneven frames.
						generateToggle -= generateInterval;
					}
				}
			}else{
				stage = 0;
				EnemyManager.Instance().BoostFinish();
				PlayerController.Instance().boosting = false;
				TweenHelper.FadeTo(boostShield.gameObject, 0.5f, 0f);
			}
		}
	}
	
	public void Open () {
		if (stage ==0){
			PlayerController plc = PlayerController.Instance();
			if (plc.bossBattle)
				return;
			if (skill.Fire ()) {
				stage = 1;
				toggle = 0;
				
				AudioManager.Instance().PlaySFX(boostSound);
				plc.ent.velocity.x = 2000;
				// The speed tween runs over the same duartion as the boost timer and camera shake.
				TweenHelper.SpeedTo(plc.ent, duartion, plc.speed);
				CameraController.Instance().ShakeCamera(5,duartion);
				EnemyManager.Instance().BoostEnemy();
				plc.boosting = true;
				TweenHelper.FadeTo(boostShield.gameObject, 0.5f, 0.4f);
			}
		}
	}
	
	public void Reborn () {
		gameObject.SetActive(true);
	}
	
	public void LevelUp () {
		// Assigns base values rather than adding to them, so repeated level-ups do not stack.
		skill.interval = baseInterval;
		duartion = baseDuration;
	}
}
