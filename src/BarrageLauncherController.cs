/*
 * Fires volleys of pooled projectiles through a three-stage cycle run by Update. Stage 0 waits out
 * loadInterval, stage 1 waits for a target, and stage 2 launches up to barrageCountMax
 * projectiles, one every fireInterval, before returning to stage 0. A target comes either from the
 * cat through SetTarget or from the trigger collider in OnTriggerStay. Start builds the projectile
 * pool from the barrage prefab, and LaunchBarrage reuses whichever pooled projectile is not alive.
 * The cat callbacks wired in Awake let the owning cat drive level, target and power-up changes.
 */
using UnityEngine;

[System.Serializable]
public class BarrageLauncherController : MonoBehaviour
{
	private float		fireToggle;
	public float 		fireInterval = .1f;
	private float 		loadToggle;
	public float 		loadInterval = 3;

	/// <summary>
	/// Fixed-size pool built once in Start; its entries are reused and it is never grown.
	/// </summary>
	private Barrage[]	barragePool;
	public int			barragePoolSize = 20;
	public GameObject 	barrage;
	public WeaponFlag	flag;
	/// <summary>
	/// 0 is loading, 1 is ready and waiting for a target, and 2 is firing; Update and the target
	/// setters move between them.
	/// </summary>
	private int			stage;
	public Entity		target;
	public int 			barrageCount;
	public int 			barrageCountMax = 5;
	public float		explosionDamage;
	public exSprite		graphics;
	public float		barrageSpeed;

	public float		baseExpDamage;
	public int 			baseCount;
	public float		baseInterval;
	public CatController cat;
	public GameObject[] barrageObjs;
	public exSpriteAnimation catAnimation;

	private float		explosionDamageFactor = 1;
	private float		barrageSpeedFactor = 1;
	public AudioClip	barrageLaunchClip;

	public Boo.Lang.ICallable	restFunc;
	public Boo.Lang.ICallable	readyFunc;
	public Boo.Lang.ICallable	fireFunc;

	#region override
	public virtual void Awake()
	{
		if (cat != null)
		{
			cat.levelUpFunc			= new CallableAction(LevelUp);
			cat.setTargetFunc		= new CallableAction(SetTarget);
			cat.powerUpFunc			= new CallableAction(PowerUp);
			cat.powerDownFunc		= new CallableAction(PowerDown);
		}
	}

	public virtual void Start()
	{
		barragePool = new Barrage[barragePoolSize];

		for (int i = 0; i < barragePool.Length; i++)
		{
			GameObject	barrageObj = (GameObject)Instantiate(barrage, transform.position, transform.rotation);
			barragePool[i] = (Barrage)barrageObj.GetComponent(typeof(Barrage));
			barragePool[i].flag = flag;
			barrageObj.SetActive(false);
		}

		if (readyFunc != null)
			readyFunc.Call(new object[0]);

		// Starting the load timer full makes the first Update move straight to stage 1, so the
		// first volley needs no load time.
		loadToggle = loadInterval;
	}

	public virtual void Update()
	{
		if (stage == 0)
		{
			if (loadToggle < loadInterval)
			{
				loadToggle += TimerController.deltaTime;
			}
			else
			{
				// Refills the volley, which stage 2 counts down.
				barrageCount	= barrageCountMax;

				loadToggle = 0;
				stage = 1;

				if (readyFunc != null)
					readyFunc.Call(new object[0]);
			}

			if (catAnimation != null)
				catAnimation.SetFrame("BarrageCatAnimation", 0);
		}
		else if (stage == 1)
		{
			if (catAnimation != null)
				catAnimation.SetFrame("BarrageCatAnimation", 0);
			if (target != null)
			{
				stage = 2;

				if (fireFunc != null)
					fireFunc.Call(new object[0]);
			}
		}
		else if (stage == 2)
		{
			if (catAnimation != null)
				catAnimation.SetFrame("BarrageCatAnimation", 1);

			// Each launch, and the final switch back to loading, waits one fireInterval. For
			// example, 5 barrages at 0.1 s take about 0.6 s, since the empty check also waits its
			// turn.
			if (fireToggle < fireInterval)
			{
				fireToggle += TimerController.deltaTime;
				return;
			}
			fireToggle = 0;

			// The count drops even if LaunchBarrage has no target or finds no free projectile, so
			// a volley never lasts more than barrageCountMax launches.
			if (barrageCount > 0)
			{
				barrageCount--;
				LaunchBarrage();
			}
			else
			{
				stage = 0;

				if (restFunc != null)
					restFunc.Call(new object[0]);
			}
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		// Trigger targets are only taken while ready; with a cat present, the cat's own target
		// wins unless it is missing or its collider is disabled.
		if (stage != 1)
			return;
		if (flag == WeaponFlag.Player)
		{
			if (other.collider.CompareTag("Enemy"))
			{
				if (cat != null)
				{
					if (cat.target == null || !cat.target.collider.enabled)
					{
						stage = 2;

						target = other.collider.GetComponent(typeof(Entity)) as Entity;
					}
				}
				else 
				{
					stage = 2;

					target = other.collider.GetComponent(typeof(Entity)) as Entity;
				}
			}
		}	
		else if (flag == WeaponFlag.Enemy)
		{
			if (other.collider.CompareTag("Player"))
			{
				stage = 2;

				target = other.collider.GetComponent(typeof(Entity)) as Entity;
			}
		}
	}

	public virtual void SetTarget()
	{
		target = cat.target;
		// Moves to firing whatever the current stage, so a target from the cat skips any load time
		// left; if the volley count is already 0, the next shot slot sends it back to loading.
		this.stage = 2;
	}

	public virtual void OnDestroy()
	{
		if (barragePool == null)
			return;
		for (int i = 0; i < barragePool.Length; ++i)
		{
			if (!barragePool[i].ent.alive)
			{
				if (barragePool[i] != null)
					Destroy(barragePool[i].gameObject);
			}
			else
			{
				barragePool[i].toDestroy = true;
			}
		}
	}
	#endregion

	public virtual void LaunchBarrage () 
	{
		if (target != null)
		{
			Vector3	targetPosition = target.myTransform.position;
			float r = UnityEngine.Random.Range(0, 360);
			for (int i = 0; i < barragePool.Length; ++i)
			{
				// Uses the first projectile that is not alive; if every one is alive, this launch
				// is dropped.
				if (!barragePool[i].ent.alive)
				{
					if (cat != null && !cat.isCatPreview)
						AudioManager.Instance().PlaySFX(barrageLaunchClip);
					barragePool[i].Reset(transform);
					barragePool[i].flag = flag;
					barragePool[i].SetTargetPos(targetPosition);
					// Damage is truncated to int; for example, 7.4 with the power-up factor of 2
					// gives 14.
					barragePool[i].explosionDamage	= (int)(explosionDamage * explosionDamageFactor);
					barragePool[i].barrageSpeed = barrageSpeed * barrageSpeedFactor;
					break;
				}
			}
		}
	}

	public virtual void	LevelUp() 
	{
		// For example, a DPS of 30 and a baseInterval of 3 give 30 damage per projectile.
		explosionDamage = WeaponManager.Instance().GetCatDps(WeaponType.BarrageLauncher) * baseInterval/3;
		loadInterval = baseInterval;

		
		// Picks the prefab by cat level, which must index into barrageObjs; the pool built in
		// Start is not rebuilt here.
		barrage = barrageObjs[cat.level];
	}

	public virtual float	GetDamage(int _level)					{	return WeaponManager.Instance().GetCatDps(WeaponType.BarrageLauncher, _level) * baseInterval;			}
	public virtual float GetSpeed()								{	return 1/baseInterval;	}
	public virtual int		GetRange() 								{	return (int)(GetComponent(typeof(SphereCollider)) as SphereCollider).radius;	}
	public virtual void RankUp() {}

	public virtual void PowerUp()
	{
		// Doubles projectile damage and makes projectiles 25% faster for launches after this call;
		// PowerDown restores both factors.
		explosionDamageFactor = 2;
		barrageSpeedFactor = 1.25f;
	}

	public virtual void PowerDown()
	{
		explosionDamageFactor = 1;
		barrageSpeedFactor = 1;
	}
}
