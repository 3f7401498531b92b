/*
 * Controls a cat that throws bursts of coin shells from a pool built in Start. OnTriggerStay picks
 * an enemy to the right as the target. Update plays the guard's attack animation once the shoot
 * timer is due. The guard's Attack handler in RichCatGuardAnimation then calls LaunchShell, which
 * pays back the timer and throws shells. Callbacks registered on the CatController set damage,
 * shell count and shooting speed.
 */
using System;
using UnityEngine;
public class RichCatController : MonoBehaviour {
	CatController cat;
	public Animator bossAnim;
	public Animator guardAnim;
	public GameObject shell;
	CoinsBullet[] shellPool;
	int shellSize = 30;
	int maxShootCount = 10;
	float shootToggle;
	float shootInterval = 0.5f;
	public Entity target;
	float shootIntervalFactor = 1;
	
	Transform myTransform;
	public Transform missileTransform;
	
	float tmpInterval;
	
	float damage;
	
	public exSpriteAnimation guardHead;
	
	public AudioClip throwClip;
	
	public void OnDestroy(){
		if (shellPool==null)
			return;
		for (int i=0; i<shellPool.Length; i++) {
			// Shells not in flight are destroyed now; live ones get ToDestroy instead.
			if (shellPool[i]==null || !shellPool[i].ent.alive){
				if (shellPool[i]!=null)
					GameObject.Destroy(shellPool[i].gameObject);
			}else
				shellPool[i].ToDestroy();
		}
	}
	
	public void Awake () {
		myTransform = transform;
		cat = GetComponent("CatController") as CatController;
		if (cat!=null){
			cat.levelUpFunc = new CallableAction(LevelUp);
			cat.powerUpFunc = new CallableAction(PowerUp);
			cat.powerDownFunc = new CallableAction(PowerDown);
			cat.setTargetFunc = new CallableAction(SetTarget);
			if (cat.isCatPreview)
				SetLevel(1);
		}
	}
	
	public void SetLevel(int _level){
		cat.level = _level;
		LevelUp();
	}
	
	public void Start () {
		shellPool = new CoinsBullet[shellSize];
		for (int i=0; i<shellPool.Length; i++) {
			GameObject go = GameObject.Instantiate(shell, transform.position, transform.rotation) as GameObject;
			shellPool[i] = go.GetComponent(typeof(CoinsBullet)) as CoinsBullet;
			shellPool[i].gameObject.SetActive(false);
		}
	}
	
	public void Update () {
		tmpInterval = shootIntervalFactor * shootInterval;
		// The timer stops growing once due and is only paid back in LaunchShell, so Update keeps
		// calling Play until a burst launches.
		if (shootToggle>=tmpInterval){
			if (target!=null && target.alive && target.collider.enabled){
				if ((target.transform.position - myTransform.position).x>=0){
					guardAnim.Play("CAT16_attack");
				}else
					target = null;
			}
		}else
			shootToggle += TimerController.deltaTime;
	}
	
	public void LaunchShell () {
		if (target==null)
			return;
		if (!target.alive || !target.collider.enabled)
			return;
		shootToggle += TimerController.deltaTime;
		// Subtracting tmpInterval keeps the overshoot: with interval 0.5, shootToggle 0.52 and a
		// 0.02 frame, 0.04 carries over.
		shootToggle -= tmpInterval;
		Vector3 targetPos = target.myTransform.position;
		
		// Damage is split evenly, e.g. 30 over 6 shells gives 5 each; if fewer shells are free,
		// less total damage is thrown.
		float subDamage = damage/maxShootCount;
		
		int shootCount = 0;
		for(int i=0; i<shellPool.Length; i++) {
			if(!shellPool[i].ent.alive){
				shellPool[i].Init(missileTransform);
				// Each shell aims at a random point within 200 units of the target in x and y.
				shellPool[i].SetTargetPos(targetPos + new Vector3(UnityEngine.Random.Range(-200,200), UnityEngine.Random.Range(-200,200), 0));
				shellPool[i].SetDamage(subDamage);
				shootCount ++;
				if (shootCount>=maxShootCount){
					if (cat!=null && !cat.isCatPreview)
						AudioManager.Instance().PlaySFX(throwClip);
					break;
				}
			}
		}
	}
	
	public void OnTriggerStay (Collider other) {
		if (target!=null && target.collider.enabled)
			return;
		if (other.collider.CompareTag("Enemy")){
			// A new target is taken only while neither this target nor the cat's own target has an
			// enabled collider.
			if (cat.target==null || !cat.target.collider.enabled){
				Enemy enemy = other.collider.GetComponent(typeof(Enemy)) as Enemy;
				if ((other.collider.transform.position - myTransform.position).x>0){
					target = other.collider.GetComponent(typeof(Entity)) as Entity;
				}
			}
		}
	}
	
	public float GetDamage(int _level){
		WeaponManager wpm = WeaponManager.Instance();
		// DPS times the 0.5 s interval gives damage per burst, e.g. a DPS of 40 gives 20.
		return wpm.GetCatDps(WeaponType.RichCat, _level) * shootInterval;
	}
	
	public float GetSpeed(){
		return 1f/shootInterval;
	}
	
	public int GetShootCount(int _level){
		// The count uses cat.level, not _level: 2 up to level 2, 6 for levels 3 to 6, and 15
		// above.
		if (cat.level>2)
			return cat.level<7?6:15;
		else
			return 2;
	}
	
	public void LevelUp () {
		damage = GetDamage(cat.level);
		maxShootCount = GetShootCount(cat.level);
		if (cat.level<=2)
			guardHead.SetFrame("Cat16_Guard", 0);
		else if (cat.level<7)
			guardHead.SetFrame("Cat16_Guard", 1);
		else
			guardHead.SetFrame("Cat16_Guard", 2);
	}
	
	public void RankUp () {
		
	}
	
	public void PowerUp () {
		guardAnim.speed = 2;
		// Halving the factor halves the interval to 0.25 s, and the guard animation runs twice as
		// fast to match.
		shootIntervalFactor = 0.5f;
	}
	
	public void PowerDown () {
		guardAnim.speed = 1;
		shootIntervalFactor = 1;
	}
	
	public void SetTarget () {
	}
}
