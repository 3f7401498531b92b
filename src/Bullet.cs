/*
 * Reset places the bullet at the muzzle, takes its heading from the muzzle's z rotation and clears
 * target, so a shooter that wants homing sets target after Reset. Update moves the transform
 * directly and re-aims at a live target every frame. OnTriggerEnter ends the bullet on a hit, and
 * the next Update deactivates it for reuse or destroys it.
 */
using UnityEngine;

/// <summary>
/// Pooled machine gun bullet. It leaves along the muzzle's up, homes on its target while that lives,
/// and is spent on a hit or after lifeTime.
/// </summary>
[System.Serializable]
public class Bullet : MonoBehaviour
{
	public bool alive;
	public WeaponFlag flag;
	public int damage;
	public float speed;
	public GameObject target;
	public bool toDestroy;
	public float lifeTime = 1;

	private float life;
	private Vector3 dir;

	public virtual void Reset(Transform _muzzle)
	{
		gameObject.SetActive(true);
		transform.position = _muzzle.position;
		transform.rotation = _muzzle.rotation;
		float angle = _muzzle.eulerAngles.z * Mathf.Deg2Rad;
		// The up vector (0,1) turned by z degrees is (-sin, cos), so at 90 degrees the bullet
		// heads to (-1,0).
		dir = new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle), 0);
		target = null;
		life = 0;
		alive = true;
	}

	public virtual void Update()
	{
		if (!alive)
		{
			if (toDestroy)
				Destroy(gameObject);
			else
				gameObject.SetActive(false);
			return;
		}
		life += TimerController.deltaTime;
		if (life >= lifeTime)
		{
			alive = false;
			return;
		}
		// When the target dies or is deactivated, dir keeps its last value and the bullet flies
		// straight on.
		if (target != null && target.activeInHierarchy)
		{
			Vector3 toTarget = target.transform.position - transform.position;
			toTarget.z = 0;
			dir = toTarget.normalized;
		}
		transform.position += dir * speed * TimerController.deltaTime;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (!alive)
			return;
		if (flag == WeaponFlag.Player)
		{
			if (other.CompareTag("Enemy"))
			{
				(other.gameObject.GetComponent(typeof(Enemy)) as Enemy).Hurt(damage, HurtType.Shell, WeaponType.MachineGun);
				alive = false;
			}
		}
		else if (flag == WeaponFlag.Enemy)
		{
			if (other.CompareTag("Player"))
			{
				PlayerController.Instance().Hurt(damage, HurtType.Shell);
				alive = false;
			}
			else if (other.CompareTag("Shield"))
				alive = false;
		}
	}
}
