/*
 * Levels a bomber enemy's HP and speed from its config row. On Retreat, it breaks the bomber off
 * its path so it flies straight up.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyBomber : Enemy
{
	
	
	public DropBombLanucher launcher;

	
	public override void  LevelUp(float _level)
	{
		base.LevelUp(_level);
		
		ConfigHelper config = ConfigHelper.Instance();
		EnemyConfigData data = null;
		
		for (int i = 0; i < config.enemyConfig.config.Length; ++i)
		{
			if (type == config.enemyConfig.config[i].type)
			{
				data = config.enemyConfig.config[i];
				break;
			}
		}
		
		// When no config row matches type, only base.LevelUp takes effect.
		if (data == null)
			return;
		
		float baseHP = data.baseHP;
		float baseHitHurt = data.baseHitHurt;
		float baseSpeed = data.baseSpeed;
		float baseDamage = data.baseDamage;
		
		float growHP= data.growHP;
		float growHitHurt= data.growHitHurt;
		float growSpeed= data.growSpeed;
		float growDamage= data.growDamage;
		
		coins= data.coins;
		score = data.score;
		
		int sl = (int)Mathf.Floor(_level);
		maxHP = baseHP * (1 + _level * growHP);
		originSpeed = baseSpeed * (1 + _level * growSpeed);
	}

	public override void  Retreat()
	{
		CustomPath cp = GetComponent(typeof(CustomPath)) as CustomPath;
		// Only a bomber that is following a CustomPath retreats. Disabling the path and clearing
		// velocityOff hands its motion to the upward velocity, set at the current GetSpeed().
		if (cp != null)
		{
			cp.enabled = false;
			ent.velocityOff = false;
			ent.velocity = new Vector3(0,1,0) * GetSpeed();
		}
	}
}
