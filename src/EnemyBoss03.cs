/*
 * Runs a two-phase boss. It starts with the funnel and machine gun active. Once HP drops below
 * half in that phase, it explodes, turns on lightning and rotates its feet with iTween, and the
 * beam guns take over when the second foot's tween completes. In every phase, while the player is
 * alive, it opens the positron gun on a randomized timer. LevelUp scales max HP, speed and beam
 * damage from the config entry whose type matches this enemy.
 */
using UnityEngine;

[System.Serializable]
public class EnemyBoss03 : Enemy{
    /// <summary>
    /// Phase read by Update: 1 is the funnel phase, 0 the transition while the feet rotate, 2 the
    /// beam phase.
    /// </summary>
    private int stage;
    
    public EnemyPositronGunController positronGun;
    public BeamGunController[] beamGun;
    public FunnelController funnel;
    public MachineGunController machineGun;
    
    /// <summary>
    /// Time gathered toward chargeInterval; it is reset each time the positron gun opens.
    /// </summary>
    private float chargeToggle;
    public  float chargeInterval;
    
    public GameObject foot1;
    public GameObject foot2;
    
    public ParticleEmitter lightning;
     
    public EnemyBoss03(){
    	// Only the first positron shot waits 7 seconds, since Update picks a new interval after
    	// every shot.
    	chargeInterval = 7f;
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
    	
    	for(var i=0; i<beamGun.Length; i++){
    		// Beam damage starts from a fixed 200 and grows with growDamage: at level 2 with
    		// growDamage 0.5 it is (int)(200*2) = 400.
    		beamGun[i].damage = (int)(200*(1+growDamage*_level));
    	}

    	
    	maxHP = baseHp*(1+growHp*_level);
    	originSpeed = baseSpeed*(1+growSpeed*_level);
    }
    
    public override void Start(){
    	base.Start();
    	FunnelStage();
    }
    
    public virtual void FunnelStage(){
    	stage = 1;
    	
    	funnel.gameObject.SetActive(true);
    	machineGun.gameObject.SetActive(true);
    	
    	for(var i=0; i<beamGun.Length; i++)
    		beamGun[i].gameObject.SetActive(false);
    	
    }
    
    public virtual void BeamStage(){
    	stage = 2;
    	for(var i=0; i<beamGun.Length; i++)
    		beamGun[i].gameObject.SetActive(true);
    		
    	funnel.gameObject.SetActive(false);
    	machineGun.gameObject.SetActive(false);
    }
    
    public override void OnDestroy(){
    	base.OnDestroy();
    	
    	// Stops any rotation still running on foot2, which is the tween that carries the BeamStage
    	// callback.
    	iTween.Stop(foot2);
    }

    public virtual void GotoBeamStage(){
    	// Stage 0 keeps Update from starting this transition a second time while the feet rotate.
    	stage=0;
    	
    	iTween.RotateTo(foot1, iTween.Hash("z", 0, "time", 5f));
        // The second foot starts 2 seconds later and so finishes at 7 seconds. Its completion
        // calls BeamStage by name on this object.
        iTween.RotateTo(foot2, iTween.Hash("delay", 2f, "z", -180f, 
        				  "time", 5f,
        				  "oncompletetarget", gameObject,
        				  "oncomplete", "BeamStage"
        				  ));
    }
    
    public override void Update(){
        base.Update();
        
        // Path following stops once CheckDistance with 850 returns false, and the arrived flag
        // makes this happen a single time.
        if(!EnemyManager.Instance().CheckDistance(ent.myTransform,850f) && !arrived){
            StopPath();
            arrived = true;
        }
        
        if(!PlayerController.Instance().ent.alive)
            return;
        
        if(chargeToggle<chargeInterval){
            chargeToggle += TimerController.deltaTime;
        }else{
            chargeToggle = 0;
        	// The reset keeps this frame's delta as the start of the new cycle.
        	chargeToggle += TimerController.deltaTime;
        	// Every interval after the first falls between 25 and 30 seconds.
        	chargeInterval = 20+Random.Range(5f,10f);
        	StartCoroutine(positronGun.Open());
        }
        
        
        if(stage==0){            
            return ;
        }
        
        if(stage==1){
            // Runs once, because GotoBeamStage sets stage to 0 and the stage 1 check is not
            // reached again.
            if(HP<0.5f*maxHP){
                Explode();
                lightning.emit = true;
                GotoBeamStage();
            }
        }
        
        
	}
}
