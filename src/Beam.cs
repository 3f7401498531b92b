using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One beam shot, a child of its gun: active for lifeTime, it hurts each target it touches once
/// with damage, then deactivates itself.
/// </summary>
[System.Serializable]
public class Beam : MonoBehaviour
{
	public WeaponFlag flag;
	public int damage;
	public float lifeTime = 0.5f;

	private float life;
	private List<GameObject> hits = new List<GameObject>();
	private WeaponType weapon = WeaponType.None;

	public virtual void Awake()
	{
		// The weapon is told by the owner: a drone's beam is the Funnel's, a gun's the BeamGun's,
		// the ship skill's none.
		for (Transform t = transform; t != null; t = t.parent)
		{
			if (t.GetComponent(typeof(Fang)) != null)
			{
				weapon = WeaponType.Funnel;
				break;
			}
			if (t.GetComponent(typeof(BeamGunController)) != null)
			{
				weapon = WeaponType.BeamGun;
				break;
			}
		}
	}

	public virtual void Reset()
	{
		gameObject.SetActive(true);
		life = 0;
		hits.Clear();
	}

	public virtual void Update()
	{
		life += TimerController.deltaTime;
		if (life >= lifeTime)
			gameObject.SetActive(false);
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (hits.Contains(other.gameObject))
			return;
		if (flag == WeaponFlag.Player && other.CompareTag("Enemy"))
		{
			hits.Add(other.gameObject);
			(other.gameObject.GetComponent(typeof(Enemy)) as Enemy).Hurt(damage, HurtType.Beam, weapon);
		}
		else if (flag == WeaponFlag.Enemy && other.CompareTag("Player"))
		{
			hits.Add(other.gameObject);
			PlayerController.Instance().Hurt(damage, HurtType.Beam);
		}
	}
}
