/*
 * Moves the entity left at the enemy's speed through its velocity, ten times faster when
 * EnemyManager.CheckDistance is true. Start does not call the base Start, so no path nodes are
 * read.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class StraightPath : CustomPath
{
	public override void Awake()
	{
		this.myTransform = transform;
		this.ent =  GetComponent(typeof(Entity)) as Entity;
		this.enemy =  GetComponent(typeof(Enemy)) as Enemy;
	}
	
	public override void Start()
	{
		// Zeroing y and z leaves purely horizontal motion.
		this.ent.velocity.y = 0;
		this.ent.velocity.z = 0;
		this.ent.velocityOff = false;
		this.ent.velocity.x = this.enemy.GetSpeed() * -1;
	}
	
	public override void Update()
	{
		if (!this.stopMove)
		{
			if (EnemyManager.Instance().CheckDistance(this.myTransform))
			{
				this.ent.velocity.x = this.enemy.GetSpeed() * -1 * 10;
			}
			else
			{
				this.ent.velocity.x = this.enemy.GetSpeed() * -1;
			}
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
