/*
 * Holds a continuous beam on one target and ramps toggle from 0 toward 1, so the beam's opacity
 * and damage grow the longer it stays on that target. The player side takes Enemy targets from
 * OnTriggerStay or the cat's SetTarget, and scales damage by maxDamage, toggle and damageFactor
 * every frame. The enemy side does the same against a PlayerController, without power factors.
 * LaserToTarget places the hit effect, the chosen LineRenderer and the rotated, stretched laser
 * sprite between the gun and a jittered target point. LevelUp sets maxDamage, widens the sprite
 * and picks a red, blue or rainbow line by level.
 */
using UnityEngine;

[System.Serializable]
public class LaserGunController : MonoBehaviour
{
	void Awake() {
		// cat is not looked up here, so it must already be assigned on the component for these
		// callbacks to be wired.
		if (cat != null) {
			cat.levelUpFunc  = new CallableAction(LevelUp);
			cat.setTargetFunc = new CallableAction(SetTarget);
			cat.powerUpFunc = new CallableAction(PowerUp);
			cat.powerDownFunc = new CallableAction(PowerDown);
			if (cat.isCatPreview) SetLevel (1);
		} else {
			// Nothing levels up a gun without a cat (an enemy's): it draws the lowest tier's beam.
			line = laserRed;
		}
		
		if (fightObj != null) {
			fightObj.SetActive (false);
			idleObj.SetActive (true);
			idleAnimation.Play ("LaserCatAnimation");
		}
	}
	
	public void SetLevel (int _level) {
		cat.level = _level;
		LevelUp();
	}
	
	public exSprite laser;
	public WeaponFlag flag;
	public float damage;
	public float maxDamage;
	public Entity ent;
	
	private float toggle;
	
	public float speed = 1;
	
	public CatController cat;
	
	public Enemy target;
	public PlayerController target0;
	
	public float baseMaxDamage = 1;
	public float baseSpeed = 0.3f;
	
	public exSprite graphics;
	
	public Transform myTransform;
	
	public GameObject idleObj;
	public GameObject fightObj;
	
	public exSpriteAnimation idleAnimation;
	
	public float damageFactor = 1;
	public float speedFactor;
	
	void Update () 
	{	
		if (flag == WeaponFlag.Player) {
			if (target != null && target.ent.alive && target.collider.enabled) {
				if (toggle < 1) {
					// With speed 1 and speedFactor 1, toggle reaches 1 after about one second.
					// With speedFactor 2 it takes about half a second.
					toggle += TimerController.deltaTime * speed * speedFactor;
					// The player beam's alpha is toggle × 0.9. For example, a toggle of 0.5 gives
					// an alpha of 0.45.
					var temp0 = toggle * 0.9f;
					var temp1 = laser.color;
					temp1.a = temp0;
					laser.color = temp1;
				}
				LaserToTarget (target.transform);
				// This is damage per second, made frame-rate independent by multiplying by
				// deltaTime. For example, maxDamage 100, toggle 0.5 and factor 2 give 100.
				damage = maxDamage * toggle * damageFactor;
				target.Hurt (damage * TimerController.deltaTime, HurtType.Beam, WeaponType.LaserGun);
				if (!fightObj.activeInHierarchy) {
					fightObj.SetActive (true);
					idleObj.SetActive (false);
				}
				line.gameObject.SetActive (true);
			} else {
				// Losing the target resets the ramp, so the next target starts from zero damage
				// and zero opacity.
				toggle = 0;
				var temp3 = toggle;
				var temp4 = laser.color;
				temp4.a = temp3;
				laser.color = temp4;
				
				hit.gameObject.SetActive (false);
				line.gameObject.SetActive (false);
				
				if (!idleObj.activeInHierarchy) {
					if (!idleAnimation.IsPlaying ("LaserCatAnimation")) {
						idleAnimation.Play ("LaserCatAnimation");
					}
					fightObj.SetActive (false);
					idleObj.SetActive (true);
				}
			}
		} else if (flag == WeaponFlag.Enemy) {
			// The enemy beam ramps by speed alone, its alpha equals toggle, and no power factor
			// applies.
			if (target0 != null) {
				if (toggle < 1) {
					toggle += TimerController.deltaTime * speed;
					var temp6 = toggle;
					var temp7 = laser.color;
					temp7.a = temp6;
					laser.color = temp7;
				}
				LaserToTarget (target0.myTransform);
				damage = maxDamage * toggle;
				target0.Hurt (damage * TimerController.deltaTime, HurtType.Beam);
			} else {
				toggle = 0;
				var temp9 = toggle;
				var temp10 = laser.color;
				temp10.a = temp9;
				laser.color = temp10;
			}
		}
	}
	
	public GameObject hit;
	public AudioClip laserClip;
	
	void LaserToTarget (Transform _target) {
		// Random.value adds 0–1 of jitter on x and y, so the beam's end point moves every frame.
		// The z value is shifted by -1.
		var targetPos = _target.position + new Vector3 (Random.value, Random.value,-1);
		var direction = (targetPos - myTransform.position);
		
		hit.gameObject.SetActive (true);
		hit.transform.position = targetPos;
		
		// Vector3.Angle is unsigned (0–180), so the sign of direction.x decides whether the sprite
		// turns to negative or positive z.
		var anger = Vector3.Angle (direction, Vector3.up);
		
		line.SetPosition (0, laser.transform.position);
		line.SetPosition (1, targetPos);
		
		if (direction.x > 0) {
			var angles = laser.transform.eulerAngles;
			angles.z = -anger;
			laser.transform.eulerAngles = angles;
		} else {
			var angles = laser.transform.eulerAngles;
			angles.z = anger;
			laser.transform.eulerAngles = angles;
		}
		
		// The sprite's length follows distance. For example, a target 10 units away gives a y
		// scale of 4.8.
		var offsetLength = direction.magnitude * 0.48f;
		var scale = laser.scale;
		scale.y = offsetLength;
		laser.scale = scale;
	}
	
	public LineRenderer laserRainbow;
	public LineRenderer laserRed;
	public LineRenderer laserBlue;
	
	private LineRenderer line;
	
	public void LevelUp () {
		var wm = WeaponManager.Instance ();
		maxDamage = wm.GetCatDps (WeaponType.LaserGun);
		
		// add attackRange
		float offsetCatRange = (cat.level + 1) * 2;
		// Width is 2 per level, counting level 0 as 2, and is clamped at 10. So level 3 gives 8,
		// and level 4 and above give 10.
		var offsetScale = Mathf.Clamp (offsetCatRange, 0f, 10f);
		var temp = laser.scale;
		temp.x = offsetScale;
		laser.scale = temp;
		// add attackRange
		
		if (cat.level <= 2) {
			// Levels 0–2 use red, 3–6 use blue, and 7 and above use rainbow. Between them, the two
			// ifs cover every level.
			line = laserRed;
		} else if (cat.level < 7) {
			line = laserBlue;
		}
		
		if (cat.level >= 7) {
			line = laserRainbow;
		}
	}
	
	public float GetDPS (int _level) {
		var wm = WeaponManager.Instance ();
		return wm.GetCatDps (WeaponType.LaserGun, _level);
	}
	
	public int GetRange () {
		return (int)((GetComponent(typeof(SphereCollider)) as SphereCollider).radius);
	}
	
	public void RankUp () {
	}
	
	public void SetTarget () {
		// Switching targets restarts the ramp. If cat.target has no Enemy component, target
		// becomes null and the beam goes idle.
		toggle = 0;
		var ent = cat.target;
		target = ent.gameObject.GetComponent(typeof(Enemy)) as Enemy;
	}
	
	public void OnTriggerStay (Collider other) {
		if (flag == WeaponFlag.Player) {
			// A target with an enabled collider is kept. Only after that is a new contact taken,
			// which restarts the ramp and plays the sound.
			if (target != null && target.collider.enabled) return;
			if (other.collider.CompareTag("Enemy")) {
				toggle = 0;
				target = other.collider.GetComponent(typeof(Enemy)) as Enemy;
				
				if (cat != null && !cat.isCatPreview) AudioManager.Instance().PlaySFX (laserClip);
			}
		} else if (flag == WeaponFlag.Enemy) {
			if (target0 != null && target0.collider.enabled) return;
			if (other.collider.CompareTag("Player")) {
				toggle = 0;
				target0 = other.collider.GetComponent(typeof(PlayerController)) as PlayerController;
			}
		}
	}
	
	public void PowerUp () {
		damageFactor = 2;
		speedFactor = 2;
	}
	
	public void PowerDown () {
		damageFactor = 1;
		speedFactor = 1;
	}
}
