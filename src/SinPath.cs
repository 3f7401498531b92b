/*
 * Drives the entity by velocity instead of path nodes. It moves left at the enemy's speed, ten
 * times faster when CheckDistance is true, while vertical velocity follows a sine of time with
 * half the speed as amplitude. StopMove and ResumeMove toggle the entity's velocityOff flag.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class SinPath : CustomPath
{
	public float randomOffset;
	
	public override void Awake()
	{
		this.myTransform = transform;
		this.ent =  GetComponent(typeof(Entity)) as Entity;
		this.enemy =  GetComponent(typeof(Enemy)) as Enemy;
	}
	
	public override void Start()
	{
		this.ent.velocity.x = 0;
		this.ent.velocity.z = 0;
		this.ent.velocityOff = false;
		this.ent.velocity.x = this.enemy.GetSpeed() * -1;
		// Random phase from 0 to π, so enemies started separately bob out of step.
		this.randomOffset = UnityEngine.Random.value * 3.1415927f;
	}
	
	public override void Update()
	{
		if (EnemyManager.Instance().CheckDistance(this.myTransform))
		{
			this.ent.velocity.y = 0.5f * Mathf.Sin(this.randomOffset + Time.time) * this.enemy.GetSpeed();
			this.ent.velocity.x = this.enemy.GetSpeed() * -1 * 10;
		}
		else
		{
			this.ent.velocity.y = 0.5f * Mathf.Sin(this.randomOffset + Time.time) * this.enemy.GetSpeed();
			this.ent.velocity.x = this.enemy.GetSpeed() * -1;
		}
		
	}
	
	public override void StopMove()
	{
		this.ent.velocityOff = true;
	}
	
	public override void ResumeMove()
	{
		this.ent.velocityOff = false;
	}
}
