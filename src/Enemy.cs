using UnityEngine;

/// <summary>
/// Base of every enemy. Hits only lower HP; the death is found in Update once HP is below 0, so a
/// damage source may hurt the enemies while walking EnemyManager's list.
/// </summary>
[System.Serializable]
public class Enemy : MonoBehaviour
{
	public EnemyType type;
	public float HP;
	public float maxHP;
	public float hitHurt;
	public float originSpeed;
	public int coins;
	public int score;
	public HPbar bar;
	public Transform icon;
	public GameObject boom_coin;
	public Entity ent;
	public bool boss;
	public bool ghost;
	public bool arrived;
	public bool freezing;
	public float freezeToggle;
	public float colorLerp;
	public float freezeTime = 3;

	private float speedFactor = 1;
	private float coinsFactor = 1;
	private Color baseColor = Color.white;
	private WeaponType lastWeapon = WeaponType.None;
	private exSprite sprite;

	public virtual void Awake()
	{
		ent = GetComponent(typeof(Entity)) as Entity;
		sprite = GetComponent(typeof(exSprite)) as exSprite;
	}

	public virtual void Start()
	{
		HP = maxHP;
		ent.alive = true;
	}

	/// <summary>
	/// Stats grow linearly with the level from the config entry of this type; without an entry the
	/// prefab's values stay.
	/// </summary>
	public virtual void LevelUp(float _level)
	{
		EnemyConfigData[] config = ConfigHelper.Instance().enemyConfig.config;
		for (int i = 0; i < config.Length; i++)
		{
			if (config[i].type != type)
				continue;
			maxHP = config[i].baseHP * (1 + _level * config[i].growHP);
			hitHurt = config[i].baseHitHurt * (1 + _level * config[i].growHitHurt);
			originSpeed = config[i].baseSpeed * (1 + _level * config[i].growSpeed);
			coins = config[i].coins;
			score = config[i].score;
			return;
		}
	}

	public virtual void Hurt(float _damage, HurtType _type, WeaponType _weapon)
	{
		// Enemies still far away cannot be hit.
		if (CheckDistance())
			return;
		if (Time.timeScale == 0)
			return;

		if (_type == HurtType.Freeze)
		{
			if (!freezing)
				MissionManager.Instance().ReportFreezeEnemy(type);
			freezeToggle = 0;
			freezing = true;
			SetColor(Color.blue);
		}
		else if (!freezing)
			Flash();

		// Frozen enemies take double damage.
		HP -= freezing ? _damage * 2 : _damage;
		if (bar != null)
			bar.SetValue(HP / maxHP);
		ScoreManager.Instance().Damage(_damage, _type);
		lastWeapon = _weapon;
	}

	public virtual void Update()
	{
		if (HP < 0)
		{
			Kill();
			return;
		}

		if (colorLerp > 0)
		{
			colorLerp -= TimerController.deltaTime * 5;
			if (colorLerp < 0)
				colorLerp = 0;
			UpdateColor();
		}

		if (freezing)
		{
			freezeToggle += TimerController.deltaTime;
			if (freezeToggle >= freezeTime)
			{
				freezing = false;
				SetColor(Color.white);
			}
		}

		EnemyManager em = EnemyManager.Instance();
		if (icon != null)
		{
			// The minimap shows the enemy's offset from the spawn point at a tenth of its size.
			Vector3 offset = (ent.myTransform.position - em.transform.position) * 0.1f;
			icon.localPosition = new Vector3(offset.x, offset.y, icon.localPosition.z);
		}

		// An enemy left far behind the player has escaped, as at the end of a path.
		if (ent.myTransform.position.x < PlayerController.Instance().transform.position.x && CheckDistance())
		{
			MissionManager.Instance().ReportEnemyRun();
			ScoreManager.Instance().ResetChain();
			Die();
		}
	}

	/// <summary>
	/// Pays the kill, then explodes, or is swallowed whole while a skull heart's mouth is open.
	/// </summary>
	private void Kill()
	{
		ScoreManager sm = ScoreManager.Instance();
		sm.AddScore(score);
		int reward = (int)(coins * coinsFactor);
		sm.AddCoins(reward);
		if (boom_coin != null && reward > 0)
			Instantiate(boom_coin, ent.myTransform.position, Quaternion.identity);
		sm.AddChain();

		MissionManager mm = MissionManager.Instance();
		mm.ReportEnemyKilled(type);
		if (freezing)
			mm.ReportEnemyFrozenKilled(type);
		mm.ReportEnemyKilledWithWeapon(type, lastWeapon);
		PlayerController.Instance().ReactEnemyKilled();

		EnemyManager em = EnemyManager.Instance();
		if (em.mouthTarget != null)
		{
			em.GetEnemyList().Remove(this);
			CustomPath cp = GetComponent(typeof(CustomPath)) as CustomPath;
			if (cp != null)
				Destroy(cp);
			ent.alive = false;
			ent.velocityOff = true;
			collider.enabled = false;
			transform.parent = em.mouthTarget;
			iTween.MoveTo(gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.5f));
			if (icon != null)
				Destroy(icon.gameObject);
			enabled = false;
			return;
		}

		// A boss down, the ship flies on.
		if (boss)
		{
			PlayerController.Instance().bossBattle = false;
			PlayerController.Instance().Run();
		}
		Explode();
		em.RemoveEnemy(this);
	}

	/// <summary>
	/// Removes the enemy with no reward.
	/// </summary>
	public virtual void Die()
	{
		EnemyManager.Instance().RemoveEnemy(this);
	}

	public virtual void OnDestroy()
	{
		if (icon != null)
			Destroy(icon.gameObject);
	}

	public virtual void Explode()
	{
		AudioManager.Instance().PlayExplosion();
	}

	public virtual void EnableWeapon()
	{
	}

	public virtual void DisableWeapon()
	{
	}

	public virtual void Retreat()
	{
	}

	public virtual void StopPath()
	{
		CustomPath cp = GetComponent(typeof(CustomPath)) as CustomPath;
		if (cp != null)
			cp.StopMove();
		ent.velocity = Vector3.zero;
	}

	public virtual bool CheckDistance()
	{
		return EnemyManager.Instance().CheckDistance(ent.myTransform);
	}

	/// <summary>
	/// Frozen enemies move at half speed.
	/// </summary>
	public virtual float GetSpeed()
	{
		return originSpeed * speedFactor * (freezing ? 0.5f : 1);
	}

	public virtual void SetSpeedFactor(float _factor)
	{
		speedFactor = _factor;
	}

	public virtual void SetOriginSpeed(float _speed)
	{
		originSpeed = _speed;
	}

	public virtual void SetMaxHP(float _maxHP)
	{
		maxHP = _maxHP;
	}

	public virtual void SetCoinsFactor(float _factor)
	{
		coinsFactor = _factor;
	}

	public virtual float GetHitHurt()
	{
		return hitHurt;
	}

	public virtual void SetColor(Color _color)
	{
		baseColor = _color;
		UpdateColor();
	}

	public virtual void UpdateColor()
	{
		if (sprite != null)
			sprite.color = Color.Lerp(baseColor, Color.red, colorLerp);
	}

	public virtual void Flash()
	{
		colorLerp = 1;
		UpdateColor();
	}
}
