/*
 * Drives a flamethrower that fires only at targets to its right. Update runs two stages: stage 0
 * idles until a target is set and then starts the FireExplosion, and stage 1 feeds it damage and
 * range each frame and stops it when the target is lost. Every frame, the gun turns toward
 * fireRotation and is then clamped to 250-290 degrees. Targets come from the cat through SetTarget
 * or from the trigger collider, and LevelUp chooses damage, range and the particle system the fire
 * uses.
 */
using UnityEngine;

[System.Serializable]
public class FireGunController : MonoBehaviour
{
	public FireExplosion							fire;
	public WeaponFlag 					flag;
	public float 						damage;
	public CatController				cat;
	public Entity        				target;
	public Entity        				ent;
	public exSprite    					graphics;
	public Transform    				myTransform;
	public  int							stage;

	public float						rangeWidth = 10;
	public float						rangeLength = 50;

	public float						baseDamage = 2;
	public float						baseWidth = 10;
	public float						baseLength = 50;
	public Transform					fireGun;

	public exSpriteAnimation			fireCatAnimation;
	public float						fireRotation;

	public Animation					idelAnimation;

	public float						damageFactor = 1;

	//Shader modifier
	public Material						fire2;
	public Color[]						modifiedColors;
	
	//Particle Emitters
	public ParticleSystem				fireRed;
	public ParticleSystem				fireBlue;
	public ParticleSystem				fireMix;
	private ParticleSystem				ps;

	public virtual void Awake()
	{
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

	}

	public virtual void SetLevel(int _level)
	{
		cat.level = _level;
		LevelUp();
	}

	public virtual void SetTarget()
	{
		// Cat targets level with or to the left of the gun are ignored.
		if ((cat.target.transform.position - myTransform.position).x <= 0)
			return;
		target = cat.target;
	}

	public virtual void Update()
	{
		if (stage == 0)
		{
			if (idelAnimation != null && !idelAnimation.IsPlaying("FireCat_Idle_Animation"))
				idelAnimation.Play("FireCat_Idle_Animation");
			if (fireCatAnimation != null)
				fireCatAnimation.SetFrame("FireCatAnimation", 0);
			if (target != null)
			{
				if (idelAnimation != null)
					idelAnimation.Stop();
				stage = 1;
				fire.Fire();
			}
		}
		else if (stage == 1)
		{
			// The target is dropped when it is gone, its collider is disabled or it is no longer
			// alive, and the fire stops at once.
			if (target == null || !target.collider.enabled || !target.alive)
			{
				stage = 0;
				fire.StopFire();
				if (fireCatAnimation != null)
					fireCatAnimation.SetFrame("FireCatAnimation", 0);
			}
			else
			{
				if (fireCatAnimation != null)
					fireCatAnimation.SetFrame("FireCatAnimation", 1);

				Vector3 dir = target.myTransform.position - myTransform.position;
				// The angle is measured from straight up and signed by side; a target straight to
				// the right gives r = 90 and a rotation of -90, the same as 270.
				float r = Vector3.Angle(dir, Vector3.up);
				fire.damage = damage * damageFactor;
				fire.rangeWidth  = rangeWidth;
				fire.rangeLength = rangeLength;
				if (dir.x > 0)
					fireRotation = -r;
				else
					fireRotation = r;
				// A target that has moved to the left is dropped here, and the next frame stops
				// the fire.
				if (dir.x < 0)
					target = null;
			}
		}
		
		// With no target, a player gun rests pointing right at -90.
		if (target == null && flag == WeaponFlag.Player)
			fireRotation = -90;
		// Turns part of the way each frame; for example, a 0.016 s frame gives a factor of 0.64 of
		// the remaining gap.
		float angle = Mathf.LerpAngle(fireGun.eulerAngles.z, fireRotation, TimerController.deltaTime * 40);
		Vector3 tmp = fireGun.eulerAngles;
		tmp.z = angle;
		fireGun.eulerAngles = tmp;
		// Keeps the gun within 20 degrees of pointing right (270); for example, a wanted -60 (300)
		// ends at 290.
		angle = Mathf.Clamp(fireGun.eulerAngles.z, 250, 290);
		tmp = fireGun.eulerAngles;
		tmp.z = angle;
		fireGun.eulerAngles = tmp;

	}

	public virtual void LevelUp() 
	{
		// DPS is divided by 50, presumably to turn it into damage per tick, e.g. DPS 28 gives 0.56.
		damage = WeaponManager.Instance().GetCatDps(WeaponType.FireGun)/50;
		rangeWidth = baseWidth;
		// Length follows width; for example, a width of 10 gives a length of 120.
		rangeLength = rangeWidth * 12;
		
		// Chooses the particle system by level, red up to 2, blue for 3 to 6 and mixed from 7,
		// then makes it the fire's system and activates it.
		if (cat.level <= 2)
		{
			fire.ps = fireRed;
		}		
		else if (cat.level < 7)
		{
			fire.ps = fireBlue;
		}
		
		if (cat.level >= 7)
		{
			fire.ps = fireMix;		}
		
		fire.ps.gameObject.SetActive(true);
		
	}

	public virtual float	GetDPS(int _level)					{	return WeaponManager.Instance().GetCatDps(WeaponType.FireGun, _level);			}
	public virtual int		GetRange() 								{	return (int)(GetComponent(typeof(SphereCollider)) as SphereCollider).radius;	}
	public virtual void RankUp() {}
	

	public virtual void OnTriggerStay(Collider other)
	{
		// A target with an enabled collider is kept; otherwise the trigger may supply one.
		if (target != null && target.collider.enabled)
			return;
		if (flag == WeaponFlag.Player)
		{
			if (other.collider.CompareTag("Enemy"))
			{
				// A player gun defers to the cat's target while it is valid, and takes only
				// enemies to its right.
				if (cat.target == null || !cat.target.collider.enabled)
				{
					if ((other.collider.transform.position - myTransform.position).x <= 0)
						return;
					target = other.collider.GetComponent(typeof(Entity)) as Entity;
				}
			}
		}	
		else if (flag == WeaponFlag.Enemy)
		{
			if (other.collider.CompareTag("Player"))
			{
				target = other.collider.GetComponent(typeof(Entity)) as Entity;
			}
		}
		
	}

	public virtual void PowerUp()									{	damageFactor = 2;						}
	public virtual void PowerDown()								{	damageFactor = 1;						}
}
