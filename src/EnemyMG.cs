/*
 * Machine-gun enemy that turns its gun object on and off on request. It scales gun damage, max HP
 * and speed from the config entry for its type, and sets the gun's shoot interval factor to 2
 * while frozen and 1 otherwise.
 */
using UnityEngine;

[System.Serializable]
public class EnemyMG : Enemy{
    public MachineGunController machineGun;
    
    public EnemyMG(){
    }
    
    public override void EnableWeapon(){
        machineGun.gameObject.SetActive(true);
    }
    
    public override void DisableWeapon(){
        machineGun.gameObject.SetActive(false);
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
    	
        // Gun damage grows with growSpeed: base 10 at level 2 with growSpeed 0.5 gives 10*2 = 20.
        machineGun.damage = baseDamage*(1+_level*growSpeed);

        maxHP = baseHp*(1+growHp*_level);
        originSpeed = baseSpeed*(1+growSpeed*_level);

    }
    
    public override void Update(){
        base.Update();
        // The factor is set again every frame, so once freezing ends it returns to 1 on the next
        // Update.
        if(freezing)
            machineGun.SetShootIntervalFactor(2f);   
        else
            machineGun.SetShootIntervalFactor(1f);   
    }
    
}
