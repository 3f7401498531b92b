/*
 * A turret attacks its current Enemy with a lightning beam on a timer. Update runs a two-stage
 * cycle. In stage 0 it waits interval × intervalFactor for a live target, then FireAction shows
 * the attack animation. In stage 1, Fire hits once at 70% of fireInterval, then ActionFinish
 * returns to idle. Awake hooks level, target and power callbacks onto the cat, and targets come
 * from trigger contact or the cat's target.
 */
using System;
using UnityEngine;

[Serializable]
public class RobotController : MonoBehaviour
{
	public exSprite lightening;
	public exSpriteAnimation lighteningAnimation;
	public Transform lighteningObj;
	
	public GameObject actionObj;
	public GameObject idleObj;
	
	public CatController cat;
	
	public Enemy target;
	public Entity ent;
	
	/// <summary>
	/// Elapsed-time accumulator shared by both stages; leftover time is carried over, not zeroed.
	/// </summary>
	private float toggle;
	public float interval;
	public float fireInterval = 0.5f;
	
	private int stage;
	
	public exSpriteAnimation actionAnimation;
	
	private float damage = 100;
	
	/// <summary>
	/// Scales the wait between attacks; PowerUp sets 0.3, so an interval of 2 becomes 0.6 seconds.
	/// </summary>
	private float intervalFactor = 1;
	
	private AudioManager am;
	public AudioClip attackClip;
	
	public GameObject boom;

	public float baseDamage = 100;
	public float baseInterval = 2;

	public virtual void Awake()
	{
		if(cat != null)
		{
			cat.levelUpFunc = new CallableAction(LevelUp);
			cat.setTargetFunc = new CallableAction(SetTarget);
			
			cat.powerUpFunc = new CallableAction(PowerUp);
			cat.powerDownFunc = new CallableAction(PowerDown);
			
			if(cat.isCatPreview)
				SetLevel(0);
		}
		
		am = AudioManager.Instance();
	}
	
	public virtual void OnTriggerStay(Collider other)
	{
		// Keeps the current target while its collider stays enabled and only replaces it
		// otherwise.
		if(target != null && target.collider.enabled) return;
		
		if(other.collider.CompareTag("Enemy"))
			target = other.collider.GetComponent(typeof(Enemy)) as Enemy;
	}
	
	public virtual void SetLevel(int _level)
	{
		// LevelUp recomputes damage and the beam animation for the new level.
		cat.level = _level;
		LevelUp();
	}
	
	public virtual void Start()
	{
		actionObj.SetActive(false);
		idleObj.SetActive(true);
	}
	
	public virtual void FireAction()
	{
		stage = 1;
		
		actionObj.SetActive(true);
		idleObj.SetActive(false);
		
		actionAnimation.Stop();
		actionAnimation.PlayDefault();
	}
	
	public virtual void Fire()
	{
		if(target != null && target.ent.alive)
		{
			LightenningToTarget(target.ent.myTransform);
			target.Hurt(damage, HurtType.Beam, WeaponType.Robot);
			
			if(cat != null && !cat.isCatPreview)
				am.PlaySFX(attackClip);
				
			// Half the time an explosion is spawned just in front of the target and parented to it
			// so it follows.
			if(UnityEngine.Random.value > 0.5f) {
				GameObject newBoom = (GameObject)GameObject.Instantiate(boom, target.ent.myTransform.position + new Vector3(0,0,-0.1f), Quaternion.identity);
				newBoom.transform.parent = target.ent.myTransform;
			}
		}
	}
	
	public virtual void ActionFinish()
	{	
		lightening.gameObject.SetActive(false);
		
		stage = 0;
		
		actionObj.SetActive(false);
		idleObj.SetActive(true);
	}

	public virtual void LightenningToTarget(Transform _target)
	{
		lightening.gameObject.SetActive(true);
		
		Vector3 difference 	= _target.position - lighteningAnimation.transform.position;
		
		// Vector3.Angle is unsigned (0–180), so the sign of the z rotation is picked from the x
		// offset below.
		float angle			= Vector3.Angle(difference, Vector3.up);

		if(difference.x <= 0)
			lighteningObj.eulerAngles = new Vector3(
				lighteningObj.eulerAngles.x,
				lighteningObj.eulerAngles.y,
				(angle)
				);
		else
			lighteningObj.eulerAngles = new Vector3(
				lighteningObj.eulerAngles.x,
				lighteningObj.eulerAngles.y,
				(- angle));

		// Beam length follows distance: a distance of 500 gives scale 1, and the y scale is then
		// copied from x to keep it uniform.
		var scaleX 	= difference.magnitude * 0.002f;
		lightening.scale = new Vector2(scaleX, lightening.scale.y);
		var scaleY 	= lightening.scale.x;
		lightening.scale = new Vector2(lightening.scale.x, scaleY);
		
		lighteningAnimation.PlayDefault();	
	}
	
	public virtual void Update()
	{
		var factor_interval = intervalFactor * interval;
		
		if(stage == 0) {
			if(toggle < factor_interval)
				toggle += TimerController.deltaTime;
			else if(target != null && target.ent.alive)
			{
				// Subtracting the threshold instead of zeroing keeps the overshoot, so the attack
				// rhythm does not drift.
				toggle -= factor_interval;
				toggle += TimerController.deltaTime;
				FireAction();
			}
			
		} else if(stage == 1) {
			if(toggle < fireInterval)
			{
				// Fires on the one frame where toggle crosses 70% of fireInterval, so once per
				// action; with 0.5 that is at 0.35 seconds.
				if(toggle < fireInterval * 0.7f && toggle + TimerController.deltaTime >= fireInterval * 0.7f)
					Fire();
				toggle += TimerController.deltaTime;
			} else {
				toggle -= fireInterval;
				toggle += TimerController.deltaTime;
				ActionFinish();
			}
		}
	}

	public virtual void LevelUp()
	{
		// Damage per shot is DPS times baseInterval, e.g. 50 DPS with a baseInterval of 2 gives
		// 100.
		damage = WeaponManager.Instance().GetCatDps(WeaponType.Robot) * baseInterval;
		interval = baseInterval;
		
		// == level up related changes ==
		//Animations / lightning graphics
		if(cat.level <= 2)
			lighteningAnimation.defaultAnimation = lighteningAnimation.animations[0];
		else if(cat.level <= 6)
			lighteningAnimation.defaultAnimation = lighteningAnimation.animations[1];
		else if(cat.level >= 7)
			lighteningAnimation.defaultAnimation = lighteningAnimation.animations[2];
	}
	
	public virtual float GetDamage(int _level)
	{
		var wm = WeaponManager.Instance();
		return wm.GetCatDps(WeaponType.Robot, _level) * baseInterval;
	}
	
	public virtual float GetSpeed()
	{
		// Attacks per second from baseInterval alone, ignoring power-up and fireInterval.
		return (1f / baseInterval);
	}
	
	public virtual int GetRange()
	{
		// The trigger radius is truncated to a whole number.
		return (int)((SphereCollider)GetComponent(typeof(SphereCollider))).radius;
	}
	
	public virtual void PowerUp()
	{
		intervalFactor = 0.3f;
	}
	
	public virtual void PowerDown()
	{
		intervalFactor = 1;
	}
	
	public virtual void RankUp()
	{
	}
	
	public virtual void SetTarget()
	{
		var _target = cat.target;
		
		target = _target.gameObject.GetComponent(typeof(Enemy)) as Enemy;
	}
	
	public virtual void Main () {}
}
