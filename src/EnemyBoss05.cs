/*
 * Runs a boss surrounded by rings of bomb enemies parented to a rotating transform. While shielded
 * (stage 0, health bar hidden, collider off), it sends off one ring bomb per fireInterval by
 * detaching it and giving it a straight path. When no bombs remain it becomes open to hits (stage
 * 1). After generateInterval, LaunchAction runs during stage 2 and tweens three new rings of 6, 10
 * and 10 bombs outward, then shields the boss again and makes it spin faster. bombList is shared:
 * the generators add to it and AttackAction takes from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnemyBoss05 : Enemy{
    public GameObject bombPrefab;
    
    public GameObject core;
    public float generateToggle;
    public float generateInterval;
    /// <summary>
    /// Bombs still on the ring. Entries for destroyed bombs compare equal to null under Unity's
    /// object comparison, and AttackAction skips them.
    /// </summary>
    public List<Enemy> bombList;
    public float fireToggle;
    
    /// <summary>
    /// Stage 0 sends off ring bombs, stage 1 counts down while the boss is exposed, and stage 2
    /// waits for LaunchAction to set it back to 0.
    /// </summary>
    private int stage;
    public float rotateSpeed;
    
    public Rotate rotate;
    
    public float fireInterval;
    public GameObject eyeLight;
    
    public float baseHP;
    public float growHP;
    
    public EnemyBoss05()
    {
        generateInterval = 5f;
        fireInterval = 1f;
        rotateSpeed = 50f; 
    }

    public override void LevelUp(float _level){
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
    
    	maxHP = baseHp*(1+growHp*_level);
    	originSpeed = baseSpeed*(1+growSpeed*_level);
    }
    
    public override void Start(){
        base.Start();
        
        // Rings of radius 300, 225 and 150 with 10, 10 and 6 bombs, 26 in all, placed at once with
        // no tween.
        GenerateBombs(10, 300);
        GenerateBombs(10, 225);
        GenerateBombs(6, 150);
        bar.Hide();
        // Stays off until AttackAction finds no bombs left.
        collider.enabled = false;
        
    }
    
    public override void Update(){
        base.Update();

        if(!EnemyManager.Instance().CheckDistance(ent.myTransform,850f) && !arrived){
            StopPath();
            arrived = true;
        }
        
        if(!PlayerController.Instance().ent.alive)
            return;
            
            
        
        if(stage==0){
            if(fireToggle < fireInterval){
                fireToggle += TimerController.deltaTime;
            }else{
                // Keeping the overshoot holds launches to one per second at the default interval.
                fireToggle +=TimerController.deltaTime;
                fireToggle -= fireInterval;
                AttackAction();
            }
        }else if(stage==1){
            if(generateToggle<generateInterval){
                generateToggle += TimerController.deltaTime;
            }else{
                generateToggle +=TimerController.deltaTime;
                generateToggle -= generateInterval;
                StartCoroutine(LaunchAction());
                // Stage 2 stops this branch from starting LaunchAction again while it is still
                // running.
                stage = 2;
            }
        }
	}
	
	public virtual void AttackAction(){
	    // Each call sends off at most one bomb, the first non-null entry in the list.
	    for(var i=0; i<bombList.Count; i++){
	        if(bombList[i]!=null){
	            //Launch bombs
	            bombList[i].transform.parent = EnemyManager.Instance().transform;
	            bombList[i].gameObject.AddComponent(typeof(StraightPath));
	            // Stops any MoveTo still running on the bomb from LaunchBombs.
	            iTween.Stop(bombList[i].gameObject);
	            // Off the ring, so the next call launches the next bomb.
	            bombList.RemoveAt(i);
	            
	            return;
	        }
	    }
	    
	    //All bombs are launched or destroyed
	    bombList.Clear();
	    stage = 1;
	    bar.Show();
        collider.enabled = true;
	    Explode();
	    TweenHelper.FadeTo(eyeLight.gameObject,1f,1f,iTween.LoopType.pingPong);
	}

	public virtual IEnumerator LaunchAction(){
	    TweenHelper.FadeTo(eyeLight.gameObject,0.2f,1f);
	    core.animation.Play("BombCore_Attack");
	    StartCoroutine(LaunchBombs(6,150));
	    // Rings go out innermost first. Each wait matches the 0.25 second spacing of the ring just
	    // started: 6 bombs take 1.5 seconds and 10 take 2.5.
	    yield return new WaitForSeconds(1.5f);
	    StartCoroutine(LaunchBombs(10,225));
	    yield return new WaitForSeconds(2.5f);
	    StartCoroutine(LaunchBombs(10,300));
	    yield return new WaitForSeconds(2.5f);
	    bar.Hide();
        collider.enabled = false;
	    
	    // Back to stage 0, so AttackAction sends off the new bombs one at a time.
	    stage = 0;
	    // Each cycle adds 30 to the spin, so 50 becomes 80 and then 110, and the value given to
	    // rotate.speed is clamped to 0 to 500.
	    rotateSpeed +=30;
	    rotate.speed = (int)rotateSpeed;
	    rotate.speed = Mathf.Clamp(rotate.speed,0,500);

        core.animation.Play("BombCore_Idle");
	    TweenHelper.FadeTo(eyeLight.gameObject,0.2f,0f);
	}
	
	public virtual IEnumerator LaunchBombs(int _count, float radius)
	{
		int i=0;
        float deg = 360f/_count;
        while(i<_count){
		    Vector3 pos = new Vector3();
            // Angles step by 360/_count from 0, and x is negated, so bomb 0 sits at (-radius, 0)
            // and the next ones move through positive y.
            pos.x = -radius*Mathf.Cos(deg*i*Mathf.Deg2Rad);
            pos.y = radius*Mathf.Sin(deg*i*Mathf.Deg2Rad);
		    GenerateBombToPosition(pos);
		    yield return new WaitForSeconds(0.25f);
		    i++;
		}
	}
	
	public virtual void GenerateBombToPosition(Vector3 _localPos)
	{
	    // Spawned at the boss centre and parented to the rotating transform, then tweened in local
	    // space over 2 seconds to its ring slot.
	    GameObject instance = (GameObject)MonoBehaviour.Instantiate(bombPrefab, transform.position + new Vector3(0, 0, Random.Range(-0.5f, 0.5f)), Quaternion.identity);
        Enemy enemyScript = instance.GetComponent(typeof(Enemy)) as Enemy;
        instance.transform.parent = rotate.transform;
        enemyScript.LevelUp(EnemyManager.Instance().difficulty);
        enemyScript.bar.Hide();

        bombList.Add(enemyScript);
        
        if(enemyScript.icon!=null){
            // A bomb that has an icon gets it hidden and drops no coins.
            enemyScript.icon.gameObject.SetActive(false);
            enemyScript.boom_coin = null;
            enemyScript.coins = 0;
        }
         iTween.MoveTo(instance, 
			iTween.Hash("islocal", true, "x", _localPos.x, "y", _localPos.y, "time", 2));          
	}
	
	public virtual void GenerateBombs(int _count, float radius){
	    int i=0;
	    float deg = 360f/_count;
	    while(i<_count){
	        Vector3 pos = new Vector3();
	        // Uses world positions around the boss, because GenerateBomb places each bomb directly
	        // with no local tween.
	        pos.x = transform.position.x-radius*Mathf.Cos(deg*i*Mathf.Deg2Rad);
	        pos.y = transform.position.y+radius*Mathf.Sin(deg*i*Mathf.Deg2Rad);
	        pos.z = transform.position.z;
	        
	        GenerateBomb(pos);
	        i++;
	    }
	}
	
	public virtual void GenerateBomb(Vector3 _pos)
	{
	    // Same setup as GenerateBombToPosition, except the bomb is placed here at once.
	    GameObject instance = (GameObject)MonoBehaviour.Instantiate(bombPrefab, _pos + new Vector3(0, 0, Random.Range(-0.5f, 0.5f)), Quaternion.identity);
        Enemy enemyScript = instance.GetComponent(typeof(Enemy)) as Enemy;
        instance.transform.parent = rotate.transform;
        enemyScript.LevelUp(EnemyManager.Instance().difficulty);
        enemyScript.bar.Hide();
        
        bombList.Add(enemyScript);
        
        if(enemyScript.icon!=null){
            enemyScript.icon.gameObject.SetActive(false);
            enemyScript.boom_coin = null;
            enemyScript.coins = 0;
        }
	}	
	
}
