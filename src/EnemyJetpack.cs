/*
 * Jetpack enemy that scales max HP and speed from the config entry matching its type. On retreat
 * it turns off its custom path and flies straight up at its current speed.
 */
using UnityEngine;

[System.Serializable]
public class EnemyJetpack : Enemy{
    
    public float baseHP;
    public float baseSpeed;
    public float growHP;
    public float growSpeed;
    
    public EnemyJetpack(){
        // LevelUp reads config values into locals, so it does not use these fields.
        baseHP = 50f;
        growHP = 0.3f;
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
    	
    	
        int currentLevel = (int)Mathf.Floor(_level);
        
        // With base 50 and growHp 0.3, level 2 gives 50*(1+0.6) = 80.
        maxHP = baseHp*(1f+_level*growHp);
        originSpeed = baseSpeed*(1f+_level*growSpeed);
    }
    
    public override void Retreat(){
        // Expects a CustomPath on the same object, which is turned off before the velocity is set.
        CustomPath cpath = GetComponent(typeof(CustomPath)) as CustomPath;
        cpath.enabled = false;
        ent.velocityOff = false;
        ent.velocity = new Vector3(0f,1f,0f)*GetSpeed();
    }
}
