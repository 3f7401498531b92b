/*
 * Scales a bomb enemy's stats from its config row to the given level, and tints its level sprite
 * by the whole-number part of that level.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyBomb : Enemy
{
	

	
	public exSprite levelsprite;
	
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
		// Each stat grows linearly, so baseHP 100 with growHP 0.5 at level 2 gives 100 × (1 + 2 ×
		// 0.5) = 200.
		maxHP = baseHP * (1 + _level * growHP);
		hitHurt= baseHitHurt * (1 + _level * growHitHurt);
		originSpeed = baseSpeed * (1 + _level * growSpeed);


		// Level 1.7 floors to 1 and shows yellow; negative levels and levels of 4 or above fall
		// through to cyan.
		if (sl == 0)
		{
			levelsprite.color = Color.white;
		}else if (sl == 1)
		{
			levelsprite.color = Color.yellow;
		}
		else if (sl == 2)
		{
			levelsprite.color = Color.green;
		}
		else if (sl == 3)
		{
			levelsprite.color = Color.red;
		}else
		{
			levelsprite.color = Color.cyan;	
		}
	}
}
