using UnityEngine;

/// <summary>
/// Pooled dragon ball: flies forward from the gun for lifeTime. A plain ball bursts on the first
/// enemy; a charged one (pierce, set on its prefab) goes through, hurting what it touches every
/// frame with its tenth of the damage.
/// </summary>
[System.Serializable]
public class DragonBall : MonoBehaviour
{
	public Entity ent;
	public float damage;
	public float speed = 1500;
	public float lifeTime = 1.5f;
	public bool pierce;

	private float life;
	private bool toDestroy;

	public virtual void Awake()
	{
		ent = GetComponent(typeof(Entity)) as Entity;
	}

	public virtual void Reset(Transform _gun)
	{
		gameObject.SetActive(true);
		ent.myTransform.position = _gun.position;
		ent.velocityOff = false;
		ent.velocity = new Vector3(speed, 0, 0);
		ent.alive = true;
		life = 0;
	}

	public virtual void SetToDestroy()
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
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (!ent.alive || !other.CompareTag("Enemy"))
			return;
		(other.gameObject.GetComponent(typeof(Enemy)) as Enemy).Hurt(damage, HurtType.Shell, WeaponType.Dragonball);
		if (!pierce)
			ent.alive = false;
	}
}
