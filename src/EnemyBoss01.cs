/*
 * Runs a two-phase boss. In stage 0 it fights with its machine gun and missile launcher until HP
 * falls below half; it then explodes, deactivates both guns and enters stage 1. In stage 1 one
 * timer fires the positron gun and another opens the door. When the door tween completes it calls
 * CallStage, and stage 2 spawns enemies until the count passes maxCount, after which the door
 * closes and stage 1 resumes.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyBoss01 : Enemy
{
	private int stage;
	public GameObject door;
	public GameObject[] enemies;
	private GameObject enemyPrefab;
	private float toggle;
	public float interval;
	private int count;
	public int maxCount;
	private float callToggle;
	public float callInterval;
	public ParticleEmitter lightning;
	public EnemyPositronGunController positronGun;
	private float chargeToggle;
	public float chargeInterval;
	
	public MachineGunController machineGun;
	public MissleLauncherController missileLauncher;
	public float missileBaseDamage;
	public float mgBaseDamage;
	
	public EnemyBoss01()
	{
		interval = 2f;
		callInterval = 5f;
		chargeInterval = 7;
		missileBaseDamage = 120;
		mgBaseDamage = 40;
	}
	
	public override void  LevelUp(float _level)
	{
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
		
		// Gun damage scales from the fixed base fields, so mgBaseDamage 40 with growDamage 0.25 at
		// level 2 becomes 40 × 1.5 = 60.
		machineGun.damage = mgBaseDamage * (1 + _level * growDamage);
		missileLauncher.damage = missileBaseDamage * (1 + _level * growDamage);
		maxHP = baseHP * (1 + _level * growHP);
		originSpeed = baseSpeed * (1 + growSpeed * _level);
	}

	
	public override void  Start()
	{
		base.Start();
		// x -100 is the closed door position. OpenDoor tweens the door to 0 and CloseDoor tweens
		// it back to -100, each over 3 seconds.
		door.transform.localPosition = new Vector3(-100, door.transform.localPosition.y, door.transform.localPosition.z);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Stops any running door tween along with the boss.
		iTween.Stop(door);
	}
	
	public virtual void  OpenDoor()
	{
		iTween.MoveTo(door,iTween.Hash("x", 0,"islocal",true,"time",3,"oncompletetarget",gameObject,"oncomplete","CallStage"));
	}

	public virtual void  CloseDoor()
	{
		
		iTween.MoveTo(door,iTween.Hash("x",-100,"islocal",true,"time",3));
	}

	public virtual void  CallStage()
	{
		stage = 2;
		int k = UnityEngine.Random.Range(0, enemies.Length);
		enemyPrefab = enemies[k];
		
		
		count = 0;
		
		// Prefab indices other than 0 to 2 keep the previous maxCount.
		if (k == 0)
		{
			maxCount = 4;
		}
		else if (k == 1)
		{
			maxCount = 2;
		}
		else if (k == 2)
		{
			maxCount = 4;
		}
	}
	public virtual void  GenerateEnemy()
	{
		if (stage != 2)
			return;
		
		// Spawns 100 units below the boss with a z jitter between 0.5 and 1.5. It then registers
		// the enemy with EnemyManager at the current difficulty and sends it along customPath[8].
		GameObject go = (GameObject)Instantiate(enemyPrefab, transform.position + new Vector3(0,-100, 1 + UnityEngine.Random.Range(-0.5f, 0.5f)), Quaternion.identity);
		Enemy enemy = go.GetComponent(typeof(Enemy)) as Enemy;
		go.transform.parent = EnemyManager.Instance().transform;
		enemy.LevelUp(EnemyManager.Instance().difficulty);
		EnemyManager.Instance().AddEnemy(enemy);

		
		if (enemy.icon != null)
		{
			enemy.icon.parent = EnemyManager.Instance().map;
			enemy.icon.localPosition = new Vector3(enemy.icon.localPosition.x, enemy.icon.localPosition.y, -1);
		}

		CustomPath cp = null;
		cp = go.AddComponent(typeof(CustomPath)) as CustomPath;
		cp.path = EnemyManager.Instance().customPath[8];
		
		StartCoroutine(cp.SetNextPath("StraightPath"));
		
	}
	
	
	
	public override void  Update()
	{
		base.Update();

		// The first time CheckDistance reports false, the path is stopped; arrived keeps this from
		// repeating.
		if (!EnemyManager.Instance().CheckDistance(ent.myTransform, 850))
		{
			if (!arrived)
			{
				StopPath();
				arrived = true;
			}
		}
		
		// All stage logic pauses while the player is dead.
		if (!PlayerController.Instance().ent.alive)
			return;
		
		if (stage == 0)
		{
			if (HP < 0.5f * maxHP)
			{
				Explode();
				machineGun.gameObject.SetActive(false);
				missileLauncher.gameObject.SetActive(false);
				stage = 1;
				lightning.emit = true;
			}
		}else if (stage == 1)
		{
			if (chargeToggle < chargeInterval)
			{
				chargeToggle += TimerController.deltaTime;
			}else
			{ 
				chargeToggle = 0;
				chargeToggle += TimerController.deltaTime;
				// The next charge waits 7 to 9 seconds, and the re-rolled door wait below is 3 to
				// 6 seconds.
				chargeInterval = 3 + UnityEngine.Random.Range(4f, 6f);
				if (positronGun != null)
					StartCoroutine(positronGun.Open());
			}
			
			if (callToggle < callInterval)
			{
				callToggle += TimerController.deltaTime;
			}else
			{ 
				callToggle = 0;
				callToggle += TimerController.deltaTime;
				callInterval = 3 + UnityEngine.Random.Range(0f, 3f);
				OpenDoor();
			}
			
		}else if (stage == 2)
		{
			// count rises before each spawn and is checked first, so maxCount 4 gives five enemies
			// before the door closes.
			if (count > maxCount)
			{
				stage = 1;
				CloseDoor();
			}
			
			if (toggle < interval)
			{
				toggle += TimerController.deltaTime;
			}else
			{
				count++;
				toggle += TimerController.deltaTime;
				// Subtracting interval instead of zeroing keeps the leftover time, so spawns stay
				// on a steady rhythm.
				toggle -= interval;
				GenerateEnemy();
			}
		}
	}
}
