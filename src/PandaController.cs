/*
 * Fires qigong balls at up to maxTargetCount enemies. Awake finds the CatController and wires its
 * callbacks. Start builds the ball pool from ballObj and ballPoolSize, and both are set only by
 * LevelUp, so LevelUp must run first, as Awake does for previews. After the Ready event, Update
 * loops the attack animation while targets exist. Its Attack event sends one free ball at each
 * target.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class PandaController : MonoBehaviour {
	CatController cat;
	public Animator anim;
	List<Entity> target;
	/// <summary>
	/// Used until LevelUp replaces it with the level's count.
	/// </summary>
	int maxTargetCount = 2;
	Transform myTransform;
	QigongBall[] ballPool;
	int ballPoolSize = 10;
	GameObject ballObj;
	public GameObject[] ballPrefab;
	public Transform ballTransform;
	bool ready = false;
	float damage;
	public AudioClip fireClip;
	public virtual void  Awake (){
		myTransform = transform;
		cat = GetComponent("CatController") as CatController;
		if(cat != null)
		{
			cat.levelUpFunc = new CallableAction(LevelUp);
			cat.powerUpFunc = new CallableAction(PowerUp);
			cat.powerDownFunc = new CallableAction(PowerDown);
			cat.setTargetFunc = new CallableAction(SetTarget0);
			if (cat.isCatPreview)
				SetLevel(1);
		}
	}
	public virtual void  Start (){
		
		ballPool = new QigongBall[ballPoolSize];
		target = new List<Entity>();
		
		int i=0;
		for (i=0; i<ballPoolSize; i++){
			ballPool[i] = (QigongBall)( ( Instantiate(ballObj) as GameObject ) ).GetComponent( typeof(QigongBall) );
			ballPool[i].gameObject.SetActive(false);
		}
	}
	public virtual void SetLevel ( int _level  ){
		cat.level = _level;
		LevelUp();
	}
	public virtual void  OnDestroy (){
		if ( ballPool == null ) return;
		for ( int i= 0; i < ballPool.Length; i ++ )
		{
			if(ballPool[i] != null && ballPool[i].ent.alive == true)
			{
				ballPool[i].toDestroy = true;
			}else{
				if(ballPool[i] != null )
					Destroy(ballPool[i].gameObject);
			}
		}
	}
	public virtual void  Attack (){
		// The sound plays even when no ball is free.
		if(cat != null && cat.isCatPreview == false)
			AudioManager.Instance().PlaySFX(fireClip);
		
		List<QigongBall> usableBalls = new List<QigongBall>();		
		
		for(int i = 0 ; i < ballPool.Length ; i ++)
		{
			if(ballPool[i].ent.alive == false)
			{
				usableBalls.Add(ballPool[i]);
				// At most maxTargetCount idle balls are taken. With fewer free balls than targets,
				// the later targets get none.
				if(usableBalls.Count >= maxTargetCount)
				{
					break;
				}
			}
		}
		
		for(int j = 0 ; j < target.Count ; j ++)
		{
			for(int i = 0 ; i < usableBalls.Count ; i ++)
			{
				// Each target takes the first collected ball whose HasTarget is false.
				if(usableBalls[i].HasTarget() == false)
				{
					usableBalls[i].Init(ballTransform);
					usableBalls[i].SetTarget(target[j]);
					usableBalls[i].SetDamage(damage);
					break;
				}
			}			
		}

	}
	
	public virtual void  Ready (){
		ready = true;
	}
	public virtual void  Update (){
		if(ready == false)
			return;	
		
		// Backwards, so a removal shifts only entries already checked.
		for(int i = target.Count - 1 ; i >= 0 ; i --)
		{
			if(target[i] == null)
				target.Remove(target[i]);
		}
		if(target.Count > 0)
			anim.Play("CAT13_attack");
	}
	public virtual void  OnTriggerStay ( Collider other  ){
		if(other.CompareTag("Enemy"))
			SetTarget( other.collider.GetComponent( typeof(Entity) ) as Entity );
	}
	public virtual bool  CheckInTarget ( Entity _ent  ){
		return (target.Contains( _ent ) ? true : false);
	}
	public virtual void  SetTarget ( Entity _target  ){
		// Extra enemies are ignored once the cap is reached, and an enemy already listed is not
		// added twice.
		if(target.Count >= maxTargetCount)
			return;
		
		if(!CheckInTarget(_target)){
			target.Add(_target);
		}
	}
	public virtual void  SetTarget0 (){
		// Replaces every trigger-gathered target with the cat's single target.
		target.Clear();
		if(!CheckInTarget(cat.target)){
			target.Add(cat.target);
		}
	}
	public virtual void  PowerUp (){
		// Doubling the animator speed doubles how often the Attack event fires.
		anim.speed = 2;
	}
	public virtual void  PowerDown (){
		anim.speed = 1;
	}
	public virtual int  GetTargetCount ( int _level  ){
		// Levels up to 2 give 1 target, levels 3 to 6 give 2, and level 7 or higher gives 3.
		if(_level > 2)
		{
			if(_level >= 7)
			{
				return 3;
			}else
			{
				return 2;
			}
		}else
		{
			return 1;
		}
	}
	public virtual float  GetDamage ( int _level  ){
			WeaponManager wm = WeaponManager.Instance();
			return wm.GetCatDps( WeaponType.PandaCat,  _level );
	}
	public virtual void  LevelUp (){
		// Per-ball damage is a sixtieth of the level's value, e.g. 120 gives 2.
		damage = GetDamage(cat.level) / 60 ;
		maxTargetCount = GetTargetCount(cat.level);
		// These values only take effect if they are set before Start builds the pool.
		if(cat.level <= 2)
		{
			ballObj = ballPrefab[0];
			ballPoolSize = 4;
		}else if(cat.level < 7)
		{
			ballPoolSize = 6;
			ballObj = ballPrefab[1];
		}else{
			ballPoolSize = 6;
			ballObj = ballPrefab[2];
		}		
	}
}
