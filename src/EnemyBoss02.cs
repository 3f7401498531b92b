/*
 * Runs a boss shielded by its weapon enemies. Stage 1 keeps its collider and HP bar off while any
 * weapon lives; once all are down, stage 0 exposes it until HP drops below half. At that point it
 * explodes and sits in stage -1 while its body rotates 180 degrees. MissleGunStage then revives
 * the later weapons, and stages 3 and 2 repeat the shield cycle.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyBoss02 : Enemy
{
	

	private int stage;
	public ParticleEmitter lightning;
	private float toggle;
	public float interval;
	public Enemy[] enemies;
	
	private float rebornToggle;
	public float rebornInterval;
	public GameObject body;

	public EnemyBoss02()
	{
		interval = 2f;
		rebornInterval = 10;
	}

	public override void  Start()
	{
		base.Start();
		MachineGunStage();
		lightning.emit = false;
		bar.transform.parent.gameObject.SetActive(false);
	}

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
		
		float growHP = data.growHP;
		float growHitHurt = data.growHitHurt;
		float growSpeed = data.growSpeed;
		float growDamage = data.growDamage;
		
		coins= data.coins;
		score = data.score;
		
		for (int i = 0 ;i < enemies.Length ;++i)
		{
			Enemy enemy = enemies[i];
			enemy.LevelUp(_level);
		}
		maxHP = baseHP * (1 + _level * growHP);
		originSpeed = baseSpeed * (1 + growSpeed * _level);
	}


	public virtual void  MachineGunStage()
	{
		
		// The first three weapons are revived at 100 HP and every later one is disabled until
		// MissleGunStage, so enemies must hold at least three entries.
		for (int i = 0; i < 3; ++i)
		{
			enemies[i].SetMaxHP(100);
			enemies[i].HP = enemies[i].maxHP;
			
			enemies[i].collider.enabled = true;
			
			enemies[i].ent.alive = true;
		}

		stage = 1;
		collider.enabled = false;

		for (int i = 3; i < enemies.Length; ++i)
		{
			enemies[i].enabled = false;
		}
	}


	public override void OnDestroy()
	{
		iTween.Stop(body);
		base.OnDestroy();
	}

	public virtual void  GotoMissleGunStage()
	{
		iTween.RotateTo(body,iTween.Hash("z", 180,"time",5,"oncompletetarget",gameObject,"oncomplete","MissleGunStage"));
	}

	public virtual void  MissleGunStage()
	{
		// Weapons from index 3 on come back at 200 HP with their bars shown, and the boss ends in
		// stage 3, hidden behind them.
		for (int i = 3; i < enemies.Length; ++i)
		{
			enemies[i].SetMaxHP(200);
			enemies[i].enabled = true;
			enemies[i].HP = enemies[i].maxHP;
			enemies[i].collider.enabled = true;
			enemies[i].ent.alive = true;
			enemies[i].bar.transform.parent.gameObject.SetActive(true);
		}
		
		stage = 1;
		collider.enabled = false;
		
		stage = 3;
		bar.transform.parent.gameObject.SetActive(false);
	}

	public virtual bool  WeaponAlive()
	{
		int count = 0;
		for (int i = 0;i < enemies.Length;++i)
		{
			if (enemies[i].ent.alive && enemies[i].gameObject.activeInHierarchy)
				count++;
		}
		
		// True while any weapon is both alive and active in the hierarchy.
		return count != 0;
	}
	
	public override void  Update()
	{
		base.Update();

		if (!EnemyManager.Instance().CheckDistance(ent.myTransform, 850))
		{
			if (!arrived)
			{
				StopPath();
				arrived = true;
			}
		}
		if (stage == 0)
		{
			if (HP < 0.5f * maxHP)
			{
				Explode();
				// Stage -1 matches no branch, so Update idles until the rotation tween calls
				// MissleGunStage.
				stage = -1;
				GotoMissleGunStage();
				lightning.emit = true;
			}
			
			// Any weapon coming back alive re-shields the boss.
			if (WeaponAlive())
			{
				stage = 1;

				collider.enabled = false;
				bar.transform.parent.gameObject.SetActive(false);
			}
		}else if (stage == 1)
		{
			if (!WeaponAlive())
			{
				stage = 0;
				collider.enabled = true;
				bar.transform.parent.gameObject.SetActive(true);
			}
		}else if (stage == 2)
		{
			
			// Stages 3 and 2 mirror stages 1 and 0 for the second phase, without a further HP
			// threshold.
			if(WeaponAlive())
			{
				stage = 3;
				
				collider.enabled = false;
				bar.transform.parent.gameObject.SetActive(false);
			}
			
		}else if (stage == 3)
		{
			if (!WeaponAlive())
			{
				stage = 2;
				
				collider.enabled = true;
				bar.transform.parent.gameObject.SetActive(true);
			}
		}
	}
}
