/*
 * Fires a single beam at a target at a fixed rate. Update accumulates time, and once a shoot
 * interval has passed and a target is set, Fire replays the beam and its animations. The target
 * comes from the trigger collider and, once set, is not replaced by OnTriggerStay. The cat
 * callbacks wired in Awake drive level changes, which set damage, interval and beam visuals, and
 * the power-up, which halves the interval.
 */
using UnityEngine;

[System.Serializable]
public class BeamGunController : MonoBehaviour
{
	public Beam			beam;
	public float 		shootToggle;
	public float 		shootInterval = 1;
	public Transform	myTransform;
	public int			damage = 50;
	public Entity		ent;
	public WeaponFlag	flag;
	public exSpriteAnimation beamHalo;
	public exSpriteAnimation beamAnimation;
	public exSprite		graphics;
	public CatController cat;
	public Transform	target;
	public Animation beamGunAnimation;

	/// <summary>
	/// Multiplies shootInterval; 0.5 during a power-up doubles the fire rate.
	/// </summary>
	public float		shootIntervalFactor = 1;
	public int 			baseDamage;
	public float		baseInterval;
	public AudioClip		beamClip;

	#region override
	public virtual void Awake() 
	{
		beam.flag = flag;
		beam.damage = damage;
		if (cat != null)
		{
			cat.levelUpFunc			= new CallableAction(LevelUp);
			cat.setTargetFunc		= new CallableAction(SetTarget);
			cat.powerUpFunc			= new CallableAction(PowerUp);
			cat.powerDownFunc		= new CallableAction(PowerDown);
			if (cat.isCatPreview)
				SetLevel(1);
		}
	}

	public virtual void Start()
	{
		float shootIntervalActual =  shootIntervalFactor * shootInterval;
		// Starting the toggle full lets the first shot go as soon as a target exists.
		shootToggle = shootIntervalActual;
	}

	public virtual void SetLevel(int _level)
	{
		cat.level = _level;
		LevelUp();
	}

	public virtual void Update()
	{
		float shootIntervalActual =  shootIntervalFactor * shootInterval;

		if (shootToggle < shootIntervalActual)
		{
			shootToggle += TimerController.deltaTime;
			return;
		}

		if (target == null)
			return;
		// Subtracting the interval rather than zeroing keeps the overshoot; for example, with an
		// interval of 1, a toggle of 1.02 plus a 0.016 frame leaves 0.036.
		shootToggle += TimerController.deltaTime;
		shootToggle -= shootIntervalActual;

		this.Fire();
	}

	public virtual void OnTriggerStay(Collider other)
	{
		// Keeps the first target found; later colliders are ignored while it is set.
		if (target != null)
			return;

		if (flag == WeaponFlag.Player)
		{
			if (other.collider.CompareTag("Enemy"))
			{
				target = other.collider.transform;
			}
		}	
		else if (flag == WeaponFlag.Enemy)
		{
			if (other.collider.CompareTag("Player"))
			{
				target = other.collider.transform;
			}
		}
		
	}
	#endregion

	public virtual void Fire()
	{
		if (cat != null && !cat.isCatPreview)
			AudioManager.Instance().PlaySFX(beamClip);
		beamHalo.PlayDefault();
		beamAnimation.PlayDefault();
		// Damage set after Awake (a level-up, a boss's level) goes with each shot.
		beam.damage = damage;
		beam.Reset();
		
		if (beamGunAnimation != null)
			beamGunAnimation.Play();
	}

	public virtual void SetTarget() {}

	public virtual void LevelUp() 
	{
		// For example, a DPS of 40 and a baseInterval of 1.5 give 60 damage per shot, truncated to
		// int.
		damage = (int)(WeaponManager.Instance().GetCatDps(WeaponType.BeamGun) * baseInterval);
		shootInterval = baseInterval;
		
		// Levels 1 to 2 use the first beam animation, 3 to 6 the second, and 7 and up the third.
		if (cat.level <= 2)
		{
			beamHalo.defaultAnimation = beamHalo.animations[0];
			beamAnimation.defaultAnimation = beamAnimation.animations[0];			
		}		
		else if (cat.level < 7)
		{
			beamHalo.defaultAnimation = beamHalo.animations[1];
			beamAnimation.defaultAnimation = beamAnimation.animations[1];				
		}
		
		if (cat.level >= 7)
		{
			beamHalo.defaultAnimation = beamHalo.animations[2];
			beamAnimation.defaultAnimation = beamAnimation.animations[2];	
		}
	}

	public virtual float	GetDamage(int _level)					{	return WeaponManager.Instance().GetCatDps(WeaponType.BeamGun, _level) * baseInterval;			}
	public virtual float 	GetSpeed()								{	return  1 / baseInterval;	}
	public virtual int		GetRange() 								{	return (int)(GetComponent(typeof(SphereCollider)) as SphereCollider).radius;	}
	public virtual void 	RankUp() {}
	public virtual void	PowerUp()								{	shootIntervalFactor = 0.5f;						}
	public virtual void	PowerDown()								{	shootIntervalFactor = 1.0f;						}
}
