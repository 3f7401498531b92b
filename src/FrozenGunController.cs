/*
 * Drives a turret that fires pooled frozen shells at one target at a time, on an interval that can
 * be shortened. Awake registers LevelUp, SetTarget, PowerUp and PowerDown as the CatController's
 * callbacks. Start then fills the shell pool from forzenShell, the prefab that LevelUp picks by
 * level. Update counts fireToggle up to fireIntervalFactor × fireInterval and then only starts the
 * attack animation. The shell leaves when LaunchShell is reached through FrozenShellAnimEvent, and
 * it is aimed at the target's position at that moment.
 */
using UnityEngine;

[System.Serializable]
public class FrozenGunController : MonoBehaviour
{	
	void Awake() {
		cat = GetComponent("CatController") as CatController;
		myTransform = transform;
		if (cat != null) {
			cat.levelUpFunc  = new CallableAction(LevelUp);
			cat.setTargetFunc = new CallableAction(SetTarget);
			cat.powerUpFunc = new CallableAction(PowerUp);
			cat.powerDownFunc = new CallableAction(PowerDown);
			// Preview cats get level 1 stats and a level 1 shell prefab here. This has to happen
			// in Awake, before Start builds the pool from forzenShell.
			if (cat.isCatPreview) SetLevel (1);
		}
	}
	
	public void SetLevel (int _level) {
		cat.level = _level;
		LevelUp ();
	}
	
	float fireToggle;
	public float fireInterval = 6;
	
	public FrozenShell[] shellPool;
	public int shellPoolSize = 2;
	
	public Transform myTransform;
	public GameObject forzenShell;
	public WeaponFlag flag;
	
	int stage;
	public Entity target;
	public int damage;
	public float explosionDamage;
	public int explosionRange;
	
	public exSprite graphics;
	
	public int baseDamage;
	public float baseExpDamage;
	public float baseInterval;
	public int baseRange;
	
	private CatController cat;
	
	public Animation catAnimation;
	
	public Transform missleTransform;
	
	public float fireIntervalFactor;
	
	void Start ()
	{	
		// The pool is built once and its shells are reused. At most shellPoolSize shells are out
		// at a time, and LaunchShell skips a shot when all of them are alive.
		shellPool = new FrozenShell[shellPoolSize];
		
		for(var i = 0; i < shellPool.Length; i++){
			// This uses whatever forzenShell held when Start ran. Changing the level later does
			// not rebuild the pool.
			var temp = (GameObject)Instantiate (forzenShell, transform.position, transform.rotation);
			shellPool[i] = temp.GetComponent(typeof(FrozenShell)) as FrozenShell;
			shellPool[i].flag = flag;
			temp.SetActive (false);
		}
		
		// fire firest shoot
		var realFireInterval = fireIntervalFactor * fireInterval;
		// Starting the charge at the full interval lets the first valid target be shot at once.
		// For example, with interval 6 and factor 1 the toggle starts at 6.
		fireToggle = realFireInterval;
	}
	
	public GameObject[] frozenShellObj;
	
	void Update () {
		var realFireInterval = fireIntervalFactor * fireInterval;
		
		// The charge only accumulates until it is due. A target is checked only after that, so an
		// armed turret holds its shot until something valid appears.
		if (fireToggle < realFireInterval) {
            fireToggle += TimerController.deltaTime;
        } else if (target != null && target.collider.enabled) {
			// A target that has moved to the left of the turret is dropped without firing, and the
			// charge is kept.
			if ((target.transform.position - myTransform.position).x < 0) {
				target = null;
				return;
			}
			
            // limit the accuracy by frame rate
            fireToggle += TimerController.deltaTime;
            //count the offset
            fireToggle -= realFireInterval;
            // shoot
 			LaunchShellAnim ();
        }
        // The idle animation is started only when it is not already playing, so it is not
        // restarted every frame.
        if (target == null) {
	        if (!catAnimation.IsPlaying("FrozenCat_idle_Animation")) {
	            catAnimation.Play("FrozenCat_idle_Animation");
	        }
        }
	}
	
	
	public void OnTriggerStay (Collider other) {
		// A target with an enabled collider is kept. A new one is looked for only when there is
		// none.
		if (target != null && target.collider.enabled) return;
		if (flag == WeaponFlag.Player) {
			if (other.collider.CompareTag("Enemy")) {
				// On the player side, a cat-assigned target that is still collidable takes
				// priority, and trigger contacts are ignored while it lasts.
				if (cat.target == null || !cat.target.collider.enabled) {
					Enemy enemy = other.collider.GetComponent(typeof(Enemy)) as Enemy;
					if ((other.collider.transform.position - myTransform.position).x > 0) {
						target = other.collider.GetComponent(typeof(Entity)) as Entity;
					}
				}
			}
		} else if (flag == WeaponFlag.Enemy) {
			if (other.collider.CompareTag("Player")) {
				target = other.collider.GetComponent(typeof(Entity)) as Entity;
			}
		}
	}
	
	public void SetTarget () {
		// The cat's target is accepted only if it lies to the right. Otherwise the current target
		// is left unchanged.
		if ((cat.target.transform.position - myTransform.position).x > 0) {
			target = cat.target;
		}
	}
	
	public void OnDestroy () {
		if (shellPool != null) {
			for (var i = 0; i < shellPool.Length; i++) {
				// Missing or dead shells are destroyed now. Live ones are handed to ToDestroy
				// instead of being destroyed immediately.
				if (shellPool[i] == null || !shellPool[i].ent.alive) {
					if (shellPool[i] != null) Destroy (shellPool[i].gameObject);
				} else {
					shellPool[i].ToDestroy ();
				}
			}
		}
	}
	
	public void LaunchShellAnim () {
		if (!catAnimation.IsPlaying("FrozenCat_attack_Animation")) {
            catAnimation.Play("FrozenCat_attack_Animation");
        }
	}
	
	public AudioClip frozenShellClip;
	
	public void LaunchShell () {
		if (target == null) return;
		if (target.myTransform == null) return;
		var targetPos = target.myTransform.position;
		
		// The first shell whose entity is not alive is used. If every shell is alive, nothing
		// launches, even though Update has already spent the charge.
		for(var i = 0; i < shellPool.Length; i++){
            if(!shellPool[i].ent.alive){
				AudioManager.Instance().PlaySFX (frozenShellClip);
				
                shellPool[i].Reset(missleTransform);
                shellPool[i].SetTargetPos (targetPos);
                shellPool[i].flag = flag;
                shellPool[i].explosionRange = explosionRange;
                shellPool[i].explosionDamage = explosionDamage;
                
				break;
            }
        }
	}
	
	public void LevelUp () {
        explosionDamage = baseExpDamage;
        // Range grows by 20 per level. For example, baseRange 100 at level 3 gives 160.
        explosionRange = baseRange + (cat.level * 20);
        fireInterval = baseInterval;
        // frozenShellObj needs an entry for every level in use. The new prefab only affects a pool
        // built after this call.
        forzenShell = frozenShellObj[cat.level];
	}
	
	public float GetExplosionRange (int _level) {
		// 20 per level, as LevelUp gives it.
		return baseRange + (_level  * 20);
	}
	
	public float GetDamage (int _level) {
		var wm = WeaponManager.Instance ();
		return baseExpDamage;
	}
	
	public float GetSpeed () {
		// This is shots per second at factor 1. For example, baseInterval 6 gives about 0.17.
		return 1f / baseInterval;
	}
	
	public int GetRange () {
		return (int)((GetComponent(typeof(SphereCollider)) as SphereCollider).radius);
	}
	
	public void RankUp () {
		
	}
	
	public void PowerUp () {
		// This halves the effective interval used in Update, doubling the fire rate until
		// PowerDown.
		fireIntervalFactor = 1f / 2f;
	}
	
	public void PowerDown () {
		fireIntervalFactor = 1;
	}
}
