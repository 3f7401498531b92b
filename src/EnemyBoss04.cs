/*
 * Runs a boss that waits in stage 0 until a randomized timer expires. It then rotates its mouth
 * open, and when that tween completes it picks one of two attacks at random. The summon attack
 * (stage 1) spawns a chosen prefab every interval seconds near the boss, registers each one with
 * EnemyManager and gives it a straight path. The gun attack (stage 2) opens the positron gun and
 * waits for the gun's stage to return to 0. Both attacks end in FinishFire, which closes the mouth
 * and returns to stage 0.
 */
using UnityEngine;

[System.Serializable]
public class EnemyBoss04 : Enemy{
	public EnemyPositronGunController positronGun;
	public float fireInterval;
    public GameObject mouth;
    public GameObject[] enemies;

    /// <summary>
    /// Set by CallStage and used by every GenerateEnemy call during that attack.
    /// </summary>
    private GameObject enemyPrefab;
    
    /// <summary>
    /// Spawn timer for stage 1. CallStage does not reset it, so leftover time carries into the next
    /// summon attack.
    /// </summary>
    private float toggle;

    private int stage;
    
    private float fireToggle;
    
    public float interval;
    
    /// <summary>
    /// Counts spawns in the current summon attack and is compared against maxCount in Update.
    /// </summary>
    private int count;
    private int maxCount;
    
	public float baseHP;
	public float growHP;
    public EnemyBoss04()
    {

    }
    
    public override void Start(){
        base.Start();
        // The first attack waits 10 seconds, and Update sets every later wait to 7 to 10 seconds.
        fireInterval = 10f;
    }

    public override void LevelUp(float _level){
    	base.LevelUp(_level);
    	ConfigHelper ch = ConfigHelper.Instance();
    	EnemyConfigData enemyConfig = null;
    	for(var i=0; i<ch.enemyConfig.config.Length; i++){
    		if(type == ch.enemyConfig.config[i].type){
    			enemyConfig = ch.enemyConfig.config[i];
    			break;
    		}
    	}
    	
    	if(enemyConfig==null)
    		return;
    	
    	float baseHp = enemyConfig.baseHP;
    	float baseHitHurt = enemyConfig.baseHitHurt;
    	float baseSpeed = enemyConfig.baseSpeed;
    	float baseDamage = enemyConfig.baseDamage;
    	
    	float growHp = enemyConfig.growHP;
    	float growHitHurt = enemyConfig.growHitHurt;
    	float growSpeed = enemyConfig.growSpeed;
    	float growDamage = enemyConfig.growDamage;
    	
    	coins = enemyConfig.coins;
    	score = enemyConfig.score;
    
    	originSpeed = baseSpeed*(1+growSpeed*_level);
    	maxHP = baseHp*(1+growHp*_level);
    }

    public virtual void GenerateEnemy()
    {
        // Spawns 400 units along x from the boss, with z between -2 and 0.
        GameObject instance = (GameObject)MonoBehaviour.Instantiate(enemyPrefab, transform.position + new Vector3(400f, 0f, -1 + Random.Range(-1f, 1f)), Quaternion.identity);
        Enemy enemyScript = instance.GetComponent(typeof(Enemy)) as Enemy;
        instance.transform.parent = EnemyManager.Instance().transform;
        enemyScript.LevelUp(EnemyManager.Instance().difficulty);
        
        EnemyManager.Instance().AddEnemy(enemyScript);
        
        // Moves the minimap icon under the map and fixes its local z at -1.
        if(enemyScript.icon!=null){
            enemyScript.icon.parent = EnemyManager.Instance().map;
		    int mapDepth = -1;
		    enemyScript.icon.localPosition = new Vector3(enemyScript.icon.localPosition.x,enemyScript.icon.localPosition.y,mapDepth);
        }
        
        instance.AddComponent(typeof(StraightPath));
    }
    
    public virtual void RandomFire(){
        // With integer bounds, Random.Range leaves out the upper bound, so index is 0 or 1 with
        // equal chance.
        int index = Random.Range(0,2);
        if(index==0)
            GunStage();
        else if(index==1)
            CallStage();
    }
    
    public virtual void CallStage(){
        stage = 1;
        int index = Random.Range(0,enemies.Length);
        enemyPrefab = enemies[index];
        
        count = 0;
        // Update calls FinishFire only once count exceeds maxCount, so maxCount 10 usually gives
        // 11 spawns before the attack ends.
        if(index == 0) 
            maxCount = 10;
        else if(index == 1)
            maxCount = 4;
        else if(index == 2)
            maxCount = 8;
            
        interval = 2f;
    }
    
    public virtual void GunStage(){
        stage = 2;
        // Update ends this attack once positronGun.stage reads 0.
        StartCoroutine(positronGun.Open());
    }
    
    public override void OnDestroy(){
    	base.OnDestroy();
    	
    	iTween.Stop(mouth);
    }
    
    public virtual void Fire()
	{
        // Opens the mouth to local z 20 over one second. RandomFire runs by name on this object
        // when the tween completes, so the attack is picked only after the mouth is open.
        iTween.RotateTo(mouth, iTween.Hash("islocal", true, "z", 20f, "time", 1f,
                                        "oncompletetarget", gameObject,
                                        "oncomplete", "RandomFire"));
	}
	
	public virtual void FinishFire(){
        stage = 0;
        iTween.RotateTo(mouth, iTween.Hash("islocal", true, "z", 0f, "time", 1f));
	}
	
	public override void Update(){
        base.Update();
		if(!EnemyManager.Instance().CheckDistance(ent.myTransform,850f) && !arrived){
            StopPath();
            arrived = true;
        }
        
        if(!PlayerController.Instance().ent.alive)
            return;
        		
        if(stage == 0){
            if(fireToggle<fireInterval){
                fireToggle += TimerController.deltaTime;
            }else{
                fireToggle = 0;
                // fireToggle advances only in stage 0, so the time spent attacking does not count
                // toward the next wait.
                fireInterval = 5f+Random.Range(2f,5f);
                Fire();
            }
        }
        
        if(stage==1){
            if(count>maxCount)
                    FinishFire();
            if(toggle<interval){
                toggle += TimerController.deltaTime;
            }else{
                count++;
                // Adding the delta and then subtracting interval keeps the overshoot, which holds
                // spawns on a steady 2 second cadence.
                toggle += TimerController.deltaTime;
                toggle-=interval;
                GenerateEnemy();
            }
        }else if(stage==2){
            if(positronGun.stage==0)
                FinishFire();
        }       
	}
}
