/*
 * Sends pooled fangs out from the cat at targets in range, at most one launch per shootInterval.
 * On the player side it also switches between idle and fight visuals. Awake wires the
 * CatController callbacks and shows the idle object, and Start fills fangPool from the fang prefab
 * that LevelUp chose. OnTriggerStay and SetTarget both go through LaunchFang, which spends the
 * charge and resets the first dead fang with its home, target, flag and damage. Update refills the
 * charge and shows the fight object while any fang is alive.
 */
using UnityEngine;

[System.Serializable]
public class FunnelController : MonoBehaviour
{	
	void Awake() {
		myTransform = transform;
		
		cat = GetComponent (typeof(CatController)) as CatController;
		if (cat != null) {
			cat.levelUpFunc  = new CallableAction(LevelUp);
			cat.setTargetFunc = new CallableAction(SetTarget);
			cat.powerUpFunc = new CallableAction(PowerUp);
			cat.powerDownFunc = new CallableAction(PowerDown);
			// This runs before Start, so a preview cat's pool is built from the level 1 fang
			// prefab.
			if (cat.isCatPreview) SetLevel (1);
		}
		
		// idleObj and idleAnimation are used here without their own checks, so they must be set
		// whenever fightObj is.
		if (fightObj != null) {
			fightObj.SetActive (false);
			idleObj.SetActive (true);
			idleAnimation.Play ("FunnelCat_Idle");
		}
	}
	
	public void SetLevel (int _level) {
		cat.level = _level;
		LevelUp();
	}
	
	public WeaponFlag flag;
	
	public float shootToggle;
	public float shootInterval = 0.1f;
	
	public Fang[] fangPool;
	public int fangPoolSize = 10;
	
	public GameObject fang;
	
	public int damage = 50;
	
	public Transform myTransform;
	
	public exSprite graphics;
	public int baseDamage;
	
	private CatController cat;
	
	void Start ()
	{	
		fangPool = new Fang[fangPoolSize];
		var everyAnger = 360f / fangPool.Length;
		for(var i = 0; i < fangPool.Length; i++){
			var temp = (GameObject)Instantiate (fang, transform.position, transform.rotation);
			fangPool[i] = temp.GetComponent(typeof(Fang)) as Fang;
			fangPool[i].flag = flag;
			temp.SetActive (false);
		}
	}
	
	/// <summary>
	/// Returns true while at least one fang is out. Update uses this to choose between the fight
	/// and idle visuals.
	/// </summary>
	public bool CheckFang () {
		for (var i = 0; i < fangPool.Length; i++) {
			if (fangPool[i].ent.alive) {
				return true;
			}
		}
		return false;
	}
	
	public void OnTriggerStay (Collider other) {
		
		if (flag == WeaponFlag.Player) {
			if (other.collider.CompareTag("Enemy")) {
				// On the player side, a cat-assigned target overrides the contact. It is shot at
				// while still collidable, and the contact is ignored either way.
				if (cat.target != null) {
					if (cat.target.collider.enabled) LaunchFang (cat.target.transform);
					return;
				}
				Entity ent = other.collider.GetComponent(typeof(Entity)) as Entity;
				// Other enemies are shot only when they are alive and both the entity's collider
				// and the contact's collider are enabled.
				if (ent.alive && ent.collider.enabled && other.collider.enabled) LaunchFang (other.collider.transform);
			}
		} else if (flag == WeaponFlag.Enemy) {
			if (other.collider.CompareTag("Player")) {
				LaunchFang (other.collider.transform);
			}
		}
		
	}
	
	public GameObject[] fangObjs;
	public GameObject idleObj;
	public GameObject fightObj;
	
	
	public exSpriteAnimation idleAnimation;
	public exSpriteAnimation fightAnimation;
	
	void Update () 
	{
		// The charge stops growing once it reaches shootInterval, so a pause cannot bank several
		// launches. For example, with 0.1 the charge tops out at 0.1 plus one frame.
		if (shootToggle < shootInterval) {
			shootToggle += TimerController.deltaTime;
		}
		
		if (flag == WeaponFlag.Player) {
			if (CheckFang ()) {
				// The objects are switched only on the frame the state changes, and the animation
				// is started before its object is shown.
				if (!fightObj.activeInHierarchy) {
					if (!fightAnimation.IsPlaying ("FunnelCat_Attack")) {
						fightAnimation.Play ("FunnelCat_Attack");
					}
					fightObj.SetActive (true);
					idleObj.SetActive (false);
				}
			} else {
				if (!idleObj.activeInHierarchy) {
					if (!idleAnimation.IsPlaying ("FunnelCat_Idle")) {
						idleAnimation.Play ("FunnelCat_Idle");
					}
					fightObj.SetActive (false);
					idleObj.SetActive (true);
				}
			}
		}
		
	}
	
	public AudioClip fangClip;
	
	void LaunchFang (Transform _target) {
		// OnTriggerStay calls this for every contact at every physics step, so this check is what
		// limits launches to one per interval.
		if (shootToggle < shootInterval) return;

        // this method limits the accuracy when the FPS became lower
        shootToggle -= shootInterval;

        // By this point the charge has been spent, even if every fang turns out to be alive and
        // nothing launches.
        for (var i = 0; i < fangPool.Length; i++) {
	        if (!fangPool[i].ent.alive) {
				if (audio != null && cat != null && !cat.isCatPreview && !cat.isCatPreview) AudioManager.Instance().PlaySFX (fangClip);
				
	            // Damage is fixed on each fang at launch, so PowerUp only affects fangs sent after
	            // it. For example, 50 with factor 2 gives 100.
	            fangPool[i].damage = (int)(damage * damageFactor);
	            fangPool[i].Reset (myTransform);
	            fangPool[i].SetHome (myTransform);
	            fangPool[i].SetTarget (_target);
	            fangPool[i].flag = flag;
	            // Clearing the parent lets the fang move on its own, independent of the cat's
	            // transform.
	            fangPool[i].myTransform.parent = null;
				break;
	        }
	    }
	}
	
	public void OnDestroy () {
		if (fangPool == null) return;
		for (var i = 0; i < fangPool.Length; i++) {
			// Live fangs are flagged with toDestroy, and dead ones are destroyed immediately.
			if (fangPool[i].ent.alive) {
				fangPool[i].toDestroy = true;
			} else {
				if (fangPool[i] != null) Destroy (fangPool[i].gameObject);
			}
		}
	}
	
	public void SetTarget () {
		LaunchFang (cat.target.transform);
	}
	
	public void LevelUp () {
		// A fang deals 38% of the weapon's DPS from WeaponManager. For example, 200 DPS gives 76.
		damage = (int)(WeaponManager.Instance().GetCatDps (WeaponType.Funnel) * 0.38f);
		fang = fangObjs[cat.level];
	}
	
	public float GetDamage (int _level) {
		var wm = WeaponManager.Instance ();
		return wm.GetCatDps (WeaponType.Funnel, _level) * 0.38f;
	}
	
	public float GetSpeed () {
		// This reports the reciprocal of the same 0.38 factor, about 2.63.
		return 1f / 0.38f;
	}
	
	public int GetRange () {
		return (int)((GetComponent(typeof(SphereCollider)) as SphereCollider).radius);
	}
	
	public void RankUp () {
	}
	
	public float damageFactor = 1;
	
	public void PowerUp () {
		damageFactor = 2;
	}
	
	public void PowerDown () {
		damageFactor = 1;
	}
}
