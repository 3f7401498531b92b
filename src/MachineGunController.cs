/*
 * Aims a gun transform at a single target and fires pooled bullets at a fixed interval, which
 * PowerUp halves. Awake wires the CatController callbacks and points the gun at -90 degrees, and
 * Start builds the bullet pool from the prefab LevelUp chose. Update counts MGshootToggle up to
 * the effective interval. Once it is due and the target is alive and collidable, Update computes
 * the aim, snaps the gun, calls Shoot and keeps any overshoot. In every frame the gun also eases
 * toward originRotation.
 */
using UnityEngine;

[System.Serializable]
public class MachineGunController : MonoBehaviour
{	
	public float MGshootToggle;
	public float MGshootInterval = 0.2f;
	public float bulletSpeed;
	
	public GameObject bullet;
	private Bullet[] bulletPool;
	public int bulletPoolSize = 30;
	
	private Transform myTransform;

	public WeaponFlag flag;
	public float damage = 10;
	
	public Entity target;
	
	public Transform gun;
	
	private float originRotation;
	
	public exSprite graphics;
	
	public float baseDamage;
	public float baseInterval;
	
	void Awake() {
		myTransform = transform;
		if (cat != null) {
			cat.levelUpFunc  = new CallableAction(LevelUp);
			cat.powerUpFunc = new CallableAction(PowerUp);
			cat.powerDownFunc = new CallableAction(PowerDown);
			cat.setTargetFunc = new CallableAction(SetTarget0);
			// This runs before Start, so a preview cat's pool uses the level 1 bullet prefab.
			if (cat.isCatPreview) SetLevel (1);
		}
		
		if (gun != null) {
			var temp = gun.eulerAngles;
			var temp0 = -90;
			temp.z = temp0;
			gun.eulerAngles = temp;
			originRotation = -90;
		}
	}
	
	public CatController cat;
	
	public void SetLevel (int _level) {
		cat.level = _level;
		LevelUp ();
	}
	
	void Start () 
	{	
		bulletPool = new Bullet[bulletPoolSize];

		for(var i = 0; i < bulletPool.Length; i++)
        {	
            var temp = (GameObject)Instantiate (bullet, transform.position, transform.rotation);
            bulletPool[i] = temp.GetComponent(typeof(Bullet)) as Bullet;
            temp.SetActive (false);
        }
        
        // With no gun assigned, the whole object is rotated instead.
        if (gun == null) gun = myTransform;
	}
	
	public bool freezeRotate;
	
	public AudioClip[] mgClip;
	
	public Transform bulletTransform;
	
	public GameObject[] bulletObjs;
	
	public Animation gunAnimation;
	
	float MGshootIntervalFactor = 1;
	
	public GameObject shootingBoom;
	
	void Update () 
	{
		var realMGshootInterval = MGshootIntervalFactor * MGshootInterval;
		
		// The charge only accumulates until it is due. A target is examined only after that, so
		// the charge is held until one appears.
		if (MGshootToggle < realMGshootInterval) {
            MGshootToggle += TimerController.deltaTime;
        } else if (target != null) {
			if (target.alive && target.collider.enabled) {
				// With freezeRotate set, originRotation keeps its last value and the side checks
				// are skipped.
				if (!freezeRotate) {
					var direction = (target.myTransform.position - myTransform.position);
					// The angle from up is unsigned. The player side negates it for targets on the
					// right, and the enemy side keeps it positive for targets on the left.
					var anger = Vector3.Angle (direction, Vector3.up);
					if (flag == WeaponFlag.Player) {
						if (direction.x > 0) {
							originRotation = -anger;
						} else {
							target = null;
						}
					}
					if (flag == WeaponFlag.Enemy) {
						if (direction.x > 0) {
							target = null;
						} else {
							originRotation = anger;
						}
					}
				}
				
				// The gun snaps to the aim before Shoot, so the bullet starts from bulletTransform
				// at that angle.
				var temp = gun.eulerAngles;
				var temp0 = originRotation;
				temp.z = temp0;
				gun.eulerAngles = temp;
				
				Shoot ();
				
				// count the catravel
	            MGshootToggle += TimerController.deltaTime;
	
	            // calculate the offset
	            MGshootToggle -= realMGshootInterval;
			} else {
				target = null;
			}
		}
		
		if (target == null) {
			// With no target, the player's gun drifts back toward -89, while the enemy's gun keeps
			// its last angle.
			if (flag == WeaponFlag.Player) originRotation = -89;
		}
		
		if (gun != null) {
			// LerpAngle handles the wrap at 360. At 0.016 s per frame, 15 × deltaTime moves the
			// gun 0.24 of the remaining angle each frame.
			var temp1 = Mathf.LerpAngle (gun.eulerAngles.z, originRotation, TimerController.deltaTime * 15);
			var temp2 = gun.eulerAngles;
			temp2.z = temp1;
			gun.eulerAngles = temp2;
		}
	}
	
	public void SetTarget (Entity _target) {
		target = _target;
	}
	
	public void OnTriggerStay (Collider other) {
		// A target is replaced only after Update has cleared it.
		if (target != null) return;
		
		if (flag == WeaponFlag.Player) {
			if (other.CompareTag("Enemy")) {
				Entity ent = other.collider.GetComponent(typeof(Entity)) as Entity;
				if (ent.alive && ent.collider.enabled) {
					if ((other.collider.transform.position - myTransform.position).x > 0) {
						SetTarget (ent);
					}
				}
			}
		} else if (flag == WeaponFlag.Enemy) {
			if (other.CompareTag("Player")) {
				SetTarget (other.collider.GetComponent(typeof(Entity)) as Entity);
			}
		}
	}
	
	public void Shoot () {
		if (mgClip.Length > 0) {
			var am = AudioManager.Instance ();
			// Random.Range with int arguments excludes the upper bound, so any index it returns is
			// inside mgClip.
			if (cat != null && !cat.isCatPreview) am.PlaySFX (mgClip[Random.Range(0, mgClip.Length)]);
		}
		
		for(var i = 0; i < bulletPool.Length; i++)
        {
            // The first bullet that is not alive is reused, and no bullet is fired when all of
            // them are alive.
            if(!bulletPool[i].alive)
            {
            	if (gunAnimation != null) gunAnimation.Play ();
            	
        		bulletPool[i].Reset (bulletTransform);
                bulletPool[i].flag = flag;
                // Damage is truncated to an int. For example, 12.8 becomes 12.
                bulletPool[i].damage = (int)damage;
                bulletPool[i].speed = bulletSpeed;
            	if (target != null) bulletPool[i].target = target.gameObject;
                break;
            }
        }
	}
	
	void OnDestroy () {
		if (bulletPool == null) return;
		for (var i = 0; i < bulletPool.Length; i++) {
			// Live bullets are flagged with toDestroy, and dead or missing entries are handled
			// here.
			if (bulletPool[i] != null && bulletPool[i].alive) {
				bulletPool[i].toDestroy = true;
			} else {
				if (bulletPool[i] != null) Destroy (bulletPool[i].gameObject);
			}
		}
	}
	
	public void SetTarget0 () {
		target = cat.target;
	}
	
	public void LevelUp () {
		damage = GetDamage (cat.level);
		
		MGshootInterval = baseInterval;
		
		bullet = bulletObjs[cat.level];
	}
	
	public float GetDamage (int _level) {
		var wm = WeaponManager.Instance ();
		// Per-shot damage is DPS times the base interval, so the rate matches the DPS at factor 1.
		// For example, 50 DPS at 0.2 s gives 10 per shot.
		return wm.GetCatDps (WeaponType.MachineGun, _level) * baseInterval;
	}
	
	public float GetSpeed () {
		return 1f / baseInterval;
	}
	
	public int GetRange () {
		return (int)((GetComponent(typeof(SphereCollider)) as SphereCollider).radius);
	}
	
	public void PowerUp () {
		MGshootIntervalFactor = 1f / 2f;
	}
	
	public void PowerDown () {
		MGshootIntervalFactor = 1;
	}

	public void SetShootIntervalFactor (float _factor) {
		// This sets the same factor that PowerUp and PowerDown use. For example, 0.5 doubles the
		// fire rate.
		MGshootIntervalFactor = _factor;
	}
}
