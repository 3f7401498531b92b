/*
 * Drives a homing bomb. Drop moves it from idle stage 0 into lock-on stage 1, where the aim
 * reticle shrinks onto the target. Stage 2 then steers the bomb at the target with a speed that
 * grows with its age. Explode sets stage 3 when the bomb times out, its target goes inactive or it
 * touches the targeted slot; stage 3 waits for the smoke to clear before destroying the object.
 */
using System;
using UnityEngine;

[Serializable]
public class DropBomb : MonoBehaviour
{
	
	public Entity ent;
	/// <summary>
	/// 0 is idle, 1 lock-on, 2 homing and 3 exploded; IsDropped is true for any non-zero stage.
	/// </summary>
	private int stage;
	private Transform target;
	public GameObject boom;
	public GameObject head;
	private float life;
	public float lifeTime;
	
	public ParticleEmitter smoke;
	private Vector3 dir;
	public AudioClip explodeClip;
	private float targetRotation;
	public GameObject aim;
	private float toggle;
	private float lockInterval;
	
	public DropBomb()
	{
		lockInterval = 0.5f;
	}

	public virtual void  Start()
	{
		aim.SetActive( false );
	}

	
	public virtual void  Update()
	{
		if (stage == 1)
		{
			if (toggle < lockInterval)
				toggle += TimerController.deltaTime;
			else
				stage = 2;
			
			// The reticle width goes from 2 down to 1 over lockInterval, so toggle 0.25 of 0.5
			// gives 1.5, and Lerp clamps once toggle passes the interval. The next two lines copy
			// that width into the height so the reticle stays square.
			float s = Mathf.Lerp(2, 1 , toggle / lockInterval);
			aim.transform.localScale = new Vector3(s, aim.transform.localScale.y, aim.transform.localScale.z);
			s = aim.transform.localScale.x;
			aim.transform.localScale = new Vector3(aim.transform.localScale.x, s, aim.transform.localScale.z);
		}
		else if (stage == 2)
		{
			if (life < lifeTime)
				life += TimerController.deltaTime;
			else
				Explode();
			
			if (target != null)
			{
				if (!target.gameObject.activeInHierarchy)
				{
					Explode();
					return;
				}
				
				// Aims at a point offset by -1 in z from the target. When target is null, the
				// branch below reuses the last dir.
				dir = (target.position + new Vector3(0, 0, -1)) - ent.myTransform.position;
				
				// Speed is 1000 times the seconds since homing began, so at life 0.2 the bomb
				// moves at 200 units per second.
				ent.velocity = dir.normalized * 1000 * life;
				


				// Rotation only updates while moving. The angle from up turns the nose toward the
				// velocity and is negated when heading right.
				if (Mathf.Abs(ent.velocity.x) + Mathf.Abs(ent.velocity.y) > 0.1f)
				{
					if (ent.velocity.x > 0)
						targetRotation = -Vector3.Angle(ent.velocity, Vector3.up);
					else
						targetRotation = Vector3.Angle(ent.velocity, Vector3.up);
				}
			}
			else
			{
				ent.velocity = dir.normalized * 1000 * life;
				
				if (Mathf.Abs(ent.velocity.x) + Mathf.Abs(ent.velocity.y) > 0.1f)
				{
					if (ent.velocity.x > 0)
						targetRotation = -Vector3.Angle(ent.velocity, Vector3.up);
					else
						targetRotation = Vector3.Angle(ent.velocity, Vector3.up);
				}
			}
			float rz = Mathf.LerpAngle(ent.myTransform.eulerAngles.z, targetRotation, TimerController.deltaTime * 15);
			ent.myTransform.eulerAngles = new Vector3(ent.myTransform.eulerAngles.x,ent.myTransform.eulerAngles.y, rz);
		}else if (stage == 3)
		{
			ent.velocity = new Vector3(0,0,0);
			if (smoke.particleCount == 0)
				GameObject.Destroy((UnityEngine.Object)gameObject);
		}
	}

	public virtual bool  IsDropped()
	{
		return stage != 0;
	}

	public virtual void  Drop(Transform _target)
	{
		AudioManager am = AudioManager.Instance();
		am.PlaySFX( am.lockonClip );
		
		aim.SetActive(true);
		aim.transform.parent = _target;
		aim.transform.localPosition = new Vector3(0,0,-100);
		
		stage = 1;
		target = _target;
		smoke.emit = true;
		gameObject.transform.parent = null;
	}

	public virtual void  OnTriggerEnter(Collider _collider)
	{
		
		if (_collider.CompareTag("DragItem"))
		{
			EquipSlot slot = _collider.GetComponent(typeof(EquipSlot)) as EquipSlot;
			if (slot != null)
			{
				if (target != null)
				{
					if (target.gameObject == slot.gameObject)
					{
						if (slot.cat != null)
							slot.cat.HitDown();
						Explode();
					}
				}
			}
		}
		
	}

	public virtual void  Explode()
	{
		Destroy(aim);
		AudioManager.Instance().PlaySFX( explodeClip );
		head.SetActive(false);
		stage = 3;
		smoke.emit = false;
		collider.enabled = false;
		Instantiate(boom, ent.myTransform.position, Quaternion.identity);
	}

	public virtual void  Main()
	{
	}
}
