/*
 * Runs a cat's pooled missile launcher. Awake hooks the level, target and power callbacks into the
 * cat. Start fills a pool of inactive copies of whatever prefab `missle` holds at that moment, so
 * LevelUp must already have picked the level's prefab, as Awake does for a preview cat.
 * OnTriggerStay or SetTarget choose a target, Update counts time and fires when the interval has
 * passed, and LaunchMissle reuses the first idle missile. OnDestroy removes idle missiles and
 * marks in-flight ones.
 */
using UnityEngine;

[System.Serializable]
public class MissleLauncherController : MonoBehaviour
{
	public GameObject missle;
	float         shootToggle = 0f;
	public float shootInterval = 1.0f;
	
	public Missle[] misslePool;
	public int misslePoolSize = 10;
	public Transform myTransform;
	public WeaponFlag flag;
	public float damage = 0f;
	public exSprite graphics;
	public float baseDamage;
	public float baseInterval;
	public CatController cat;
	public Entity target = null;
	public Transform missleTransform;
	public GameObject[] missleObjs;
	public Animation missCatAnimation;
	/// <summary>
	/// Multiplies shootInterval in Update. PowerUp sets it to 0.5, which halves the wait between
	/// shots.
	/// </summary>
	public float shootIntervalFactor = 1;
	public AudioClip missileLaunchClip;
	public GameObject fireGlow;
	public virtual void  Awake (){
		myTransform = transform;
		if(cat != null)
		{
			cat.levelUpFunc = new CallableAction(LevelUp);
			cat.setTargetFunc = new CallableAction(SetTarget);
			cat.powerUpFunc = new CallableAction(PowerUp);
			cat.powerDownFunc = new CallableAction(PowerDown);
			if (cat.isCatPreview)
				SetLevel(1);
		}
	}
	public virtual void SetLevel ( int _level  ){
		cat.level = _level;
		LevelUp();
	}
	public virtual void  Start (){
		// The pool size is read here, so changing misslePoolSize later has no effect.
		misslePool = new Missle[misslePoolSize];
		for ( int i  = 0; i < misslePool.Length; i ++ )
		{
			GameObject obj = (GameObject)Instantiate( missle, transform.position, transform.rotation );
			misslePool[i] = (Missle)obj.GetComponent( typeof(Missle) );
			misslePool[i].flag = flag;
			obj.SetActive( false );
		}
	}
	public virtual void  Update (){
		float interval = shootIntervalFactor * shootInterval;
		
		// The timer stops growing at the interval while there is no target, so a newly found
		// target is fired on at once.
		if ( shootToggle < interval )
			shootToggle += TimerController.deltaTime;
		else{
			if ( target != null){
				if(target.alive && target.collider.enabled){
					// Keeps the time left over, e.g. toggle 0.52 plus delta 0.02 minus interval
					// 0.5 leaves 0.04, so the rate does not drift.
					shootToggle += TimerController.deltaTime;
					shootToggle -= interval;
					LaunchMissle( target.myTransform );
				}else{
					// A dead or disabled target is dropped, which lets OnTriggerStay pick a new
					// one.
					target = null;
				}
			}
		}
	}
	public virtual void  OnTriggerStay ( Collider other  ){
		// The current target is kept until Update clears it.
		if ( target != null  )
			return;
		if(flag == WeaponFlag.Player){
			if(other.collider.CompareTag("Enemy")){
				Entity ent = other.collider.GetComponent(typeof(Entity)) as Entity;
				if(ent.alive && ent.collider.enabled)
					target = ent;
			}
		}else if(flag == WeaponFlag.Enemy){
			if(other.collider.CompareTag("Player"))
				target = other.collider.GetComponent(typeof(Entity)) as Entity;
		}
	}
	public virtual void  LaunchMissle ( Transform _target  ){
		
		for ( int i = 0; i < misslePool.Length; i ++ )
		{
			// Only a missile whose entity is not alive is free. If every missile is busy, the shot
			// is skipped without glow or sound, but Update has already used up the interval.
			if(misslePool[i].ent.alive == false)
			{
				if(fireGlow != null)
					Instantiate(fireGlow, missleTransform.position, Quaternion.identity);
				if(missCatAnimation != null)
					missCatAnimation.Play();
				if(cat != null && cat.isCatPreview == false)
					AudioManager.Instance().PlaySFX(missileLaunchClip);
				misslePool[i].Reset(missleTransform);
				misslePool[i].SetTarget( _target  );
				misslePool[i].flag = flag;
				misslePool[i].damage = damage;
				break;
			}
		}
	}
	public virtual void  SetTarget (){
		target = cat.target.gameObject.GetComponent( typeof(Entity) ) as Entity;
	}
	/// <summary>
	/// Idle missiles are destroyed now. Live ones get toDestroy, so they are left to the missile
	/// itself.
	/// </summary>
	public virtual void  OnDestroy (){
		if ( misslePool == null ) return;
		for ( int i= 0; i < misslePool.Length; i ++ )
		{
			if(misslePool[i] == null || misslePool[i].ent.alive == false)
			{
				if(misslePool[i] != null )
					Destroy(misslePool[i].gameObject);
			}else{
				misslePool[i].toDestroy = true;
			}
		}
	}
	public virtual void  LevelUp (){
		WeaponManager wm = WeaponManager.Instance();
		// Damage per missile is the per-second value times the base interval. For example, dps 20
		// with baseInterval 1.5 gives 30 per shot, which keeps the rate at 20 per second.
		damage = wm.GetCatDps( WeaponType.MissleLauncher ) * baseInterval;
		shootInterval = baseInterval;
		// cat.level indexes missleObjs directly, so it must be less than that array's length.
		missle = missleObjs[cat.level];
	}
	public virtual float  GetDamage ( int _level  ){
		WeaponManager wm = WeaponManager.Instance();
		return wm.GetCatDps( WeaponType.MissleLauncher, _level ) * baseInterval;
	}
	public virtual float  GetSpeed (){
		// Shots per second at base speed, e.g. baseInterval 0.5 gives 2.
		return 1 / baseInterval;
	}
	public virtual int GetRange()
	{
		// The trigger sphere's radius, truncated, so 7.9 gives 7.
		return (int) ( (SphereCollider)GetComponent( typeof(SphereCollider) ) ).radius ;
	}
	public virtual void  RankUp (){
		
	}
	public virtual void  PowerUp (){
		shootIntervalFactor = 0.5f;
	}
	public virtual void  PowerDown (){
		shootIntervalFactor = 1;
	}
}
