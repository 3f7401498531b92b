using UnityEngine;

/// <summary>
/// Pooled coin thrown by the rich cat: it arcs to the target point and hurts the first enemy it
/// meets on the way.
/// </summary>
[System.Serializable]
public class CoinsBullet : ThrowObject
{
	private Transform myTransform;
	private Vector3 targetPos;
	private float life;
	private float lifeTime;
	private float damage;
	private bool toDestroy;

	public virtual void Awake()
	{
		ent = GetComponent(typeof(Entity)) as Entity;
		myTransform = transform;
	}

	public virtual void Init(Transform _t)
	{
		gameObject.SetActive(true);
		myTransform.position = _t.position;
		ent.velocityOff = true;
		ent.alive = true;
		life = 0;
		startPos = myTransform.position;
	}

	/// <summary>
	/// The flight time is the horizontal distance over the horizontal launch speed.
	/// </summary>
	public virtual void SetTargetPos(Vector3 _targetPos)
	{
		targetPos = _targetPos;
		initVel = GetInitVel(2000, 1250, startPos, targetPos);
		lifeTime = (targetPos.x - startPos.x) / initVel.x;
	}

	public virtual void SetDamage(float _damage)
	{
		damage = _damage;
	}

	public virtual void ToDestroy()
	{
		toDestroy = true;
	}

	public virtual void Update()
	{
		if (!ent.alive)
		{
			if (toDestroy)
				Destroy(gameObject);
			else
				gameObject.SetActive(false);
			return;
		}
		life += TimerController.deltaTime;
		if (life >= lifeTime)
			ent.alive = false;
		myTransform.position = GetPathPos(initVel.x, life);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (ent.alive && other.CompareTag("Enemy"))
		{
			(other.gameObject.GetComponent(typeof(Enemy)) as Enemy).Hurt(damage, HurtType.Shell, WeaponType.RichCat);
			ent.alive = false;
		}
	}
}
