using UnityEngine;

/// <summary>
/// Pooled bubble of the bubble ship skill: it drifts forward from the gun, a little faster than the
/// ship, bobbing, and pops on the first enemy it meets or after lifeTime.
/// </summary>
[System.Serializable]
public class BubbleBall : MonoBehaviour
{
	public bool alive;
	public WeaponFlag flag;
	public int damage;
	public float speed = 300;
	public float lifeTime = 3;

	private float life;

	public virtual void Reset(Transform _gun)
	{
		gameObject.SetActive(true);
		transform.position = _gun.position;
		life = 0;
		alive = true;
	}

	public virtual void Update()
	{
		if (!alive)
		{
			gameObject.SetActive(false);
			return;
		}
		life += TimerController.deltaTime;
		if (life >= lifeTime)
		{
			alive = false;
			return;
		}
		float forward = PlayerController.Instance().ent.velocity.x + speed;
		transform.position += new Vector3(forward, Mathf.Cos(life * 4) * speed * 0.3f, 0) * TimerController.deltaTime;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (alive && flag == WeaponFlag.Player && other.CompareTag("Enemy"))
		{
			(other.gameObject.GetComponent(typeof(Enemy)) as Enemy).Hurt(damage, HurtType.Shell, WeaponType.None);
			alive = false;
		}
	}
}
