/*
 * Provides ballistic helpers for thrown objects: GetInitVel picks a launch velocity that reaches a
 * target, and GetPathPos samples a parabola from startPos.
 */
using System;
using UnityEngine;

[Serializable]
public class ThrowObject : MonoBehaviour
{
	
	public Entity ent;
	protected float angle;
	protected Vector3 startPos;
	protected Vector3 dir;
	protected Vector2 initVel;
	

	public virtual Vector2 GetInitVel(float speed, float g, Vector3 bp, Vector3 tp)
	{
		float dx = tp.x - bp.x;
		float dy = tp.y - bp.y;

		float A = g * dx / (2 * speed * speed);

		// Solves A·T² − T + A + dy/dx = 0 for the launch slope T, and t2 takes the minus root. A
		// NaN from a target out of reach falls back to a level shot.
		float t1 = (1 + Mathf.Sqrt(1 - 4 * A * (A + dy / dx))) / (2 * A);
		float t2 = (1 - Mathf.Sqrt(1 - 4 * A * (A + dy / dx))) / (2 * A);

		Vector2 vel = new Vector2();
		if (float.IsNaN(t2))
		{
			vel.x = 1;
			vel.y = 0;
		}
		else
		{
			vel.x = 1;
			vel.y = t2 * vel.x;
		}

		vel = vel.normalized * speed;

		return vel;
	}

	public virtual Vector3 GetPathPos(float _speed, float _timer)
	{
		Vector3 pos = new Vector3();
		
		Quaternion ro = Quaternion.Euler(0, 0, 0);
		Vector3 pp = startPos;
		Vector3 s = new Vector3(1, 1, 1);
		Matrix4x4 m = Matrix4x4.TRS(pp, ro, s);
		
		pos.x = _speed * _timer;
		// Gravity is fixed at 1250 here, and the matrix only translates by startPos.
		pos.y = _timer * initVel.y - _timer * _timer * 1250 / 2;
		pos.z = 0;

		
		return m.MultiplyPoint(pos);
	}

	
	public virtual void  Main()
	{
	}
}
