/*
 * Bobs the entity vertically with a sine of time plus a random phase from 0 to π, using half the
 * enemy's speed as amplitude. Start zeroes x and z velocity, so there is no horizontal motion.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class UpDownPath : CustomPath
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
		this.randomOffset = UnityEngine.Random.value * 3.1415927f;
	}
	
	public override void Update()
	{
		this.ent.velocity.y = 0.5f * Mathf.Sin(this.randomOffset + Time.time) * this.enemy.GetSpeed();
	}
}
