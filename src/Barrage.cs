/*
 * Update points the Entity's velocity at the point from SetTargetPos and calls Explode once that
 * point is within one frame's travel. Explode stops and kills the entity and deals the damage, and
 * the next Update deactivates the rocket for reuse, or destroys it if toDestroy is set. Reset
 * revives the rocket at the launcher but keeps the old targetPos, so each shot needs SetTargetPos
 * too.
 */
using UnityEngine;

/// <summary>
/// Pooled barrage rocket: flies to the target point and explodes there, hurting every enemy within
/// explosionRange (or the player, for an enemy launcher).
/// </summary>
[System.Serializable]
public class Barrage : MonoBehaviour
{
	public Entity ent;
	public WeaponFlag flag;
	public int explosionDamage;
	public float barrageSpeed;
	public bool toDestroy;
	public float explosionRange = 80;

	private Vector3 targetPos;

	public virtual void Awake()
	{
		ent = GetComponent(typeof(Entity)) as Entity;
	}

	public virtual void Reset(Transform _t)
	{
		gameObject.SetActive(true);
		ent.myTransform.position = _t.position;
		ent.velocityOff = false;
		ent.velocity = Vector3.zero;
		ent.alive = true;
	}

	public virtual void SetTargetPos(Vector3 _pos)
	{
		targetPos = _pos;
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
		Vector3 toTarget = targetPos - ent.myTransform.position;
		toTarget.z = 0;
		// For example, speed 600 at deltaTime 0.02 covers 12 units, so any gap of 12 or less
		// explodes now instead of overshooting the point.
		if (toTarget.magnitude <= barrageSpeed * TimerController.deltaTime)
			Explode();
		else
			ent.velocity = toTarget.normalized * barrageSpeed;
	}

	public virtual void Explode()
	{
		ent.velocity = Vector3.zero;
		ent.alive = false;
		Vector3 pos = ent.myTransform.position;
		if (flag == WeaponFlag.Player)
		{
			foreach (Enemy e in EnemyManager.Instance().GetEnemyList())
			{
				if (InRange(e.transform.position, pos))
					e.Hurt(explosionDamage, HurtType.Explosion, WeaponType.BarrageLauncher);
			}
		}
		else if (InRange(PlayerController.Instance().transform.position, pos))
			PlayerController.Instance().Hurt(explosionDamage, HurtType.Explosion);
	}

	private bool InRange(Vector3 _a, Vector3 _b)
	{
		// Z is ignored: an enemy 60 away in x and 50 in y is about 78.1 off, which is inside the
		// default range of 80.
		_a.z = _b.z;
		return (_a - _b).magnitude <= explosionRange;
	}
}
