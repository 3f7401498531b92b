/*
 * Charges a shot over time and fires a ball from the pool that matches the charge reached. In
 * stage 0, Update raises the charge stage as time passes and rescales the charging ball. A target
 * moves it to stage 1, which waits a delay that grows with the charge and then shows the action
 * object. Stage 2 waits for Fire and ActionFinish, which arrive through DragonBallFireAction;
 * ActionFinish resets to stage 0 with no charge. Three pools, one per ballPrefab entry, hold the
 * balls for charge stages 1 to 3.
 */
using UnityEngine;


[System.Serializable]
public class DragonBallController : MonoBehaviour
{
	public GameObject	actionObj;
	public GameObject	idleObj;
	private float 		toggle;
	/// <summary>
	/// 0 is charging, 1 is waiting to fire, and 2 is the firing action under way; Update does
	/// nothing in stage 2.
	/// </summary>
	private	int			stage;
	public	float		damage;
	public 	float 		interval = 1;
	public float 		fireInterval = .2f;
	public CatController cat;
	public exSpriteAnimation actionAnimatino;
	
	private float		intervalFactor = 1;

	public Transform	target;
	public Transform	gun;
	private DragonBall[]	ballPool;
	private DragonBall[]	ballPool2;
	private DragonBall[]	ballPool3;
	public int				ballPoolSize = 5;
	public int				ballPoolSize2 = 5;
	public int				ballPoolSize3 = 5;
	public GameObject[]		ballPrefab;
	public GameObject		ball;
	/// <summary>
	/// Picks the pool and damage in Fire.
	/// </summary>
	private	int				chargeStage;
	/// <summary>
	/// The clamp in SetChargeStage holds the charge at or below this cap, which LevelUp sets.
	/// </summary>
	private int				maxChargeStage;

	public float			baseDamage;
	public float			baseInterval;
	private float			fireToggle;

	#region override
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
		
		
		idleObj.SetActive(true);
		actionObj.SetActive(false);
	}

	public virtual void SetLevel(int _level)
	{
		cat.level = _level;
		LevelUp();
	}

	public virtual void Start()
	{
		// Each pool uses one of the first three ballPrefab entries, so ballPrefab needs at least
		// three.
		ballPool = new DragonBall[ballPoolSize];
		GameObject ballObj = null;
		int i = 0;
		for (i = 0; i < ballPool.Length; i++)
		{
			ballObj = (GameObject)Instantiate(ballPrefab[0], transform.position, transform.rotation);
			ballPool[i] = ballObj.GetComponent(typeof(DragonBall)) as DragonBall;
			ballObj.SetActive(false);
		}
		
		ballPool2 = new DragonBall[ballPoolSize2];
		for (i = 0; i < ballPool2.Length; i++)
		{
			ballObj = (GameObject)Instantiate(ballPrefab[1], transform.position, transform.rotation);
			ballPool2[i] = ballObj.GetComponent(typeof(DragonBall)) as DragonBall;
			ballObj.SetActive(false);
		}
		
		ballPool3 = new DragonBall[ballPoolSize3];
		for (i = 0; i < ballPool3.Length; i++)
		{
			ballObj = (GameObject)Instantiate(ballPrefab[2], transform.position, transform.rotation);
			ballPool3[i] = ballObj.GetComponent(typeof(DragonBall)) as DragonBall;
			ballObj.SetActive(false);
		}
		
	}

	public virtual void FireStage()
	{
		// A target alone does not trigger a shot. At least charge stage 1 is needed, which is
		// reached after one full interval; a shot under way is left to finish.
		if (chargeStage == 0 || stage != 0)
			return;
		stage = 1;
	}

	public virtual void FireAction()
	{
		idleObj.SetActive(false);
		actionObj.SetActive(true);
		actionAnimatino.Stop();
		actionAnimatino.PlayDefault();
	}

	public virtual void ActionFinish()
	{
		stage = 0;
		// The next shot charges again from nothing.
		toggle = 0;
		chargeStage = 0;
		idleObj.SetActive(true);
		actionObj.SetActive(false);
	}

	public virtual void Fire()
	{
		int i;
		if (chargeStage == 1)
		{
			for (i = 0; i < ballPool.Length; i++)
			{
				// Takes the first ball that is not alive; if all are alive, no ball is fired.
				if (!ballPool[i].ent.alive)
				{
					ballPool[i].Reset(gun);
					ballPool[i].damage = damage;
					return;
				}
			}
		}
		else if (chargeStage == 2)
		{
			for (i = 0; i < ballPool2.Length; i++)
			{
				if (!ballPool2[i].ent.alive)
				{
					ballPool2[i].Reset(gun);
					// Charged balls each get a tenth of the damage; for example, 80 becomes 8.
					ballPool2[i].damage = damage/10;
					return;
				}
			}
		}
		else if (chargeStage == 3)
		{
			for (i = 0; i < ballPool3.Length; i++)
			{
				if (!ballPool3[i].ent.alive)
				{
					ballPool3[i].Reset(gun);
					ballPool3[i].damage = damage/10;
					break;
				}
			}
		}
	}

	public virtual void SetChargeStage(int _stage)
	{
		// The charge stage only ever rises here; ActionFinish sets it back to 0 after a shot.
		if (chargeStage >= _stage)
			return;
		chargeStage = _stage;
		// For example, with a cap of 2, a request for 3 gives 2.
		chargeStage = Mathf.Clamp(chargeStage, 0, maxChargeStage);
		if (chargeStage == 0)
		{ 
			float factor = 0.2f;
			Vector3 scale = ball.transform.localScale;
			scale.x = factor;
			ball.transform.localScale = scale;
			
			factor = 0.2f;
			scale = ball.transform.localScale;
			scale.y = factor;
			ball.transform.localScale = scale;
		}
		else if (chargeStage == 1)
		{ 
			float factor = 0.3f;
			// The charging ball grows with the charge on x and y: 0.3 at stage 1, 0.5 at 2 and 1
			// at 3, with z left as it is.
			Vector3 scale = ball.transform.localScale;
			scale.x = factor;
			ball.transform.localScale = scale;
			
			factor = 0.3f;
			scale = ball.transform.localScale;
			scale.y = factor;
			ball.transform.localScale = scale;
		}
		else if (chargeStage == 2)
		{
			float factor = 0.5f;
			Vector3 scale = ball.transform.localScale;
			scale.x = factor;
			ball.transform.localScale = scale;
			
			factor = 0.5f;
			scale = ball.transform.localScale;
			scale.y = factor;
			ball.transform.localScale = scale;
		}
		else if (chargeStage == 3)
		{
			int factor = 1;
			Vector3 scale = ball.transform.localScale;
			scale.x = factor;
			ball.transform.localScale = scale;
			
			factor = 1;
			scale = ball.transform.localScale;
			scale.y = factor;
			ball.transform.localScale = scale;
		}
	}

	public virtual void Update()
	{
		float intervalActual =  interval * intervalFactor;
		
		if(target != null) FireStage();
		if (stage == 0)
		{
			toggle += TimerController.deltaTime;

			// The ratio of elapsed time to interval sets the charge; for example, with a 2 s
			// interval it reaches 1 after 2 s, 2 after 5 s and 3 after 12 s.
			if (toggle/intervalActual > 6)
			{
				SetChargeStage(3);
			}
			else if (toggle/intervalActual > 2.5f)
			{
				SetChargeStage(2);
			}
			else if (toggle/intervalActual > 1)
			{
				SetChargeStage(1);
			}
			else
			{
				SetChargeStage(0);
			}
		}
		else if (stage == 1)
		{
			// Bigger charges wait longer before the action starts: 0.5 s up to stage 1, 1 s at
			// stage 2 and 2 s at stage 3.
			if (chargeStage == 0)
			{
				fireInterval = 0.5f;
			}
			else if (chargeStage == 1)
			{
				fireInterval = 0.5f;
			}
			else if (chargeStage == 2)
			{
				fireInterval = 1;
			}
			else if (chargeStage == 3)
			{
				fireInterval = 2;
			}
			
			if (fireToggle < fireInterval)
			{
				fireToggle += TimerController.deltaTime;
				return;
			}
			else
			{
				FireAction();
				fireToggle += TimerController.deltaTime;
				// The overshoot carries over, and ActionFinish does not clear it, so it shortens
				// the next wait.
				fireToggle -= fireInterval;
				stage = 2;
			}
		}
	}

	public virtual void OnDestroy()
	{
		int i;

		if (ballPool != null)
		{
			for (i= 0; i < ballPool.Length; ++i)
			{
				// Balls still in flight are handed to SetToDestroy; idle ones are destroyed now.
				if (ballPool[i] != null && ballPool[i].ent.alive) ballPool[i].SetToDestroy();
				else
				{
					if (ballPool[i] != null)
						Destroy(ballPool[i].gameObject);
				}
			}
			
			for (i= 0; i < ballPool2.Length; ++i)
			{
				if (ballPool2[i] != null && ballPool2[i].ent.alive) ballPool2[i].SetToDestroy();
				else
				{
					if (ballPool2[i] != null)
						Destroy(ballPool2[i].gameObject);
				}
			}
			
			for (i= 0; i < ballPool3.Length; ++i)
			{
				if (ballPool3[i] != null && ballPool3[i].ent.alive) ballPool3[i].SetToDestroy();
				else
				{
					if (ballPool3[i] != null)
						Destroy(ballPool3[i].gameObject);
				}
			}
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		// Any collider tagged Enemy replaces the target, with no check of a flag or an earlier
		// target.
		if (other.CompareTag("Enemy"))
			target = other.transform;
	}
	#endregion

	public virtual void LevelUp() 
	{
		// For example, a DPS of 40 and a baseInterval of 2 give 80 damage for a stage-1 ball.
		damage = WeaponManager.Instance().GetCatDps(WeaponType.Dragonball) * baseInterval;
		interval = baseInterval;
		
		if (cat.level <= 2)
		{
			maxChargeStage = 2;
			// In preview, the ball is shown at the level's full charge.
			if (cat.isCatPreview)
				SetChargeStage(2);
		}		
		else if (cat.level < 7)
		{
			maxChargeStage = 3;
			if (cat.isCatPreview)
				SetChargeStage(3);
		}
		
		if (cat.level >= 7)
		{
			maxChargeStage = 3;
			if (cat.isCatPreview)
				SetChargeStage(3);
		}
		
	}

	public virtual float	GetDamage(int _level)					{	return WeaponManager.Instance().GetCatDps(WeaponType.Dragonball, _level) * baseInterval;			}
	public virtual float GetSpeed()								{	return  1 / baseInterval;	}
	public virtual int		GetRange() 								{	return (int)(GetComponent(typeof(SphereCollider)) as SphereCollider).radius;	}
	public virtual void RankUp() {}
	/// <summary>
	/// Jumps straight to the highest charge this level allows; PowerDown does not undo it.
	/// </summary>
	public virtual void PowerUp()									{	SetChargeStage(maxChargeStage);  }
	public virtual void PowerDown()								{	}
	public virtual void SetTarget() {}
}
