/*
 * Moves an enemy along the polyline of a CollisionLine by arc length and writes x and y into the
 * entity's local position each frame. Start records the spawn offset and calls InitPath, which
 * builds the cumulative node distances that GetPathPos searches. When the length runs past the
 * end, the enemy is reported as having run, the chain is reset and the enemy dies. SetNextPath
 * waits for that end flag, then adds another path component and destroys this one.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CustomPath : MonoBehaviour
{
	public CollisionLine path;
	
	protected Entity ent;
	
	protected Enemy enemy;
	
	protected Transform myTransform;
	
	protected Vector3 startPos;
	
	private Vector3 offset;
	
	public bool loop;
	
	public int loopFrom;
	
	public int loopTo;
	
	/// <summary>
	/// Cumulative distance from node 0, measured in the xy plane, with one entry per node. It is
	/// built by InitPath.
	/// </summary>
	protected List<double> pathDist;
	
	public float curLength;
	
	protected float totalLength;
	
	protected int startPoint;
	
	protected int endPoint;
	
	protected bool stopMove;
	
	protected bool endMove;

	public virtual void Awake()
	{
		this.ent =  GetComponent(typeof(Entity)) as Entity;
		this.enemy =  GetComponent(typeof(Enemy)) as Enemy;
		this.myTransform = ent.transform;
		this.ent.velocityOff = true;
	}
	
	public virtual void InitPath()
	{
		this.pathDist = new List<double>();
		int i = 0;
		while (i < this.path.nodes.Count)
		{
			Vector3 nodePos = this.path.nodes[i];
			// z is dropped, so distances are measured in the xy plane only. Example: nodes (0,0),
			// (3,4), (3,10) give pathDist 0, 5, 11 and totalLength 11.
			nodePos.z = 0;
			if (i == 0)
			{
				this.pathDist.Add(0);
			}
			else
			{
				Vector3 lastNodePos = this.path.nodes[i - 1];
				lastNodePos.z = 0;
				Vector3 diff = nodePos - lastNodePos;
				this.pathDist.Add(this.pathDist[i - 1] + diff.magnitude);
			}
			
			if (i == (this.path.nodes.Count - 1))
			{
				this.totalLength = ((float) this.pathDist[i]);
			}
			
			i++;
		}
		
		this.curLength = 0;
	}
	
	public virtual System.Collections.IEnumerator SetNextPath(String _path)
	{
		while (!this.CheckFinish())
		{
			UnityEngine.Debug.Log("CheckFinish");
			yield return null;
		}
		
		this.gameObject.AddComponent(_path);
		// Random.Range(0, -1) yields a value between -1 and 0, so posZ falls between the enemy's z
		// minus 1 and its z.
		float posZ = this.enemy.transform.position.z - 1 - UnityEngine.Random.Range((float) 0, (float) -1);
		Vector3 tmp = this.transform.position;
		tmp.z = posZ;
		this.transform.position = tmp;
		UnityEngine.Object.Destroy(this);
	}
	
	public virtual void StopMove()
	{
		this.stopMove = true;
	}
	
	public virtual void ResumeMove()
	{
		this.stopMove = false;
	}
	
	public virtual bool CheckFinish()
	{
		return this.endMove;
	}
	
	public virtual Vector3 GetPathPos(float _curLength, float _totalLength)
	{
		// When _curLength passes the last node the last segment is used, and InverseLerp clamps t
		// to 1.
		this.endPoint = this.pathDist.Count - 1;
		this.startPoint = this.endPoint - 1;
		// Finds the first node whose cumulative distance exceeds _curLength. Example: with
		// pathDist 0, 5, 11 and _curLength 7, endPoint is 2, startPoint is 1 and t = (7 - 5) / 6,
		// about 0.33.
		int i = 1;
		while (i < this.pathDist.Count)
		{
			if (_curLength < this.pathDist[i])
			{
				this.endPoint = i;
				this.startPoint = this.endPoint - 1;
				break;
			}
			
			i++;
		}
		
		float t = Mathf.InverseLerp((float) this.pathDist[this.startPoint], (float) this.pathDist[this.endPoint], _curLength);
		return Vector3.Lerp(this.path.nodes[this.startPoint], this.path.nodes[this.endPoint], t);
	}
	
	public virtual void Start()
	{
		this.offset = -this.path.offset;
		this.startPos = this.myTransform.position - EnemyManager.Instance().transform.position;
		this.InitPath();
	}
	
	public virtual void UpdateRotation()
	{
		if (this.ent.velocity.x <= 0)
		{
			float angle = Vector3.Angle(this.ent.velocity, Vector3.left);
			Vector3 tmp = this.myTransform.eulerAngles;
			tmp.z = angle;
			this.myTransform.eulerAngles = tmp;
		}
		else
		{
			float angle = -Vector3.Angle(this.ent.velocity, Vector3.left);
			Vector3 tmp = this.myTransform.eulerAngles;
			tmp.z = angle;
			this.myTransform.eulerAngles = tmp;
		}
	}
	
	public virtual void Update()
	{
		// InitPath runs in Start, so nothing moves until the list exists, and a path with no nodes
		// never moves.
		if (this.pathDist.Count == 0)
		{
			return;
		}
		else
		{
			if (!this.stopMove)
			{
				if (!this.endMove)
				{
					if (EnemyManager.Instance().CheckDistance(this.myTransform))
					{
						this.curLength += this.enemy.GetSpeed() * TimerController.deltaTime * 10;
					}
					else
					{
						this.curLength += this.enemy.GetSpeed() * TimerController.deltaTime;
					}
					
					if (this.curLength < this.totalLength)
					{
						Vector3 pos = this.GetPathPos(this.curLength, this.totalLength);
						Vector3 placedPos = pos + this.offset + this.startPos;
						Vector3 tmp = this.ent.myTransform.localPosition;
						float coord = placedPos.x;
						tmp.x = coord;
						this.ent.myTransform.localPosition = tmp;
						coord = placedPos.y;
						tmp = this.ent.myTransform.localPosition;
						tmp.y = coord;
						this.ent.myTransform.localPosition = tmp;
						// Velocity is set to the offset from the current point to the point one
						// normal-speed frame ahead.
						this.ent.velocity = this.GetPathPos(this.curLength + (this.enemy.GetSpeed() * TimerController.deltaTime), this.totalLength) - pos;
					}
					else
					{
						this.endMove = true;
					}
				}
				else
				{
					UnityEngine.Debug.Log("finish path");
					MissionManager.Instance().ReportEnemyRun();
					ScoreManager.Instance().ResetChain();
					this.enemy.Die();
				}
			}
		}
	}
}
