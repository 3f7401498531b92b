/*
 * Runs an ice shell that flies from its launch transform along a path from ThrowObject's helpers.
 * When its flight time runs out, it hides its head and resets the FrozenExplosion at its own
 * position. On the next frame it marks itself dead, and after that it deactivates, or is destroyed
 * if ToDestroy was called. Reset must come before SetTargetPos, because UpdateTarget reads
 * startPos.
 */
using UnityEngine;

public class FrozenShell : ThrowObject {
	private Transform myTransform;
	public Vector3 targetPos;
	private float life=0;
	public float lifeTime=1;
	public float explosionDamage;
	private int stage=0;
	public GameObject head;
	public WeaponFlag flag;
	public FrozenExplosion explosion;
	private bool toDestroy;
	public int explosionRange;

	public virtual void ToDestroy(){
		toDestroy=true;	
	}

	public virtual void Awake(){
		ent=GetComponent(typeof(Entity)) as Entity;
		myTransform=transform;
		explosion.flag=flag;
		// Unparenting lets the explosion stay where it is and keep running after the shell is
		// hidden.
		explosion.transform.parent=null;
	}

	public virtual void Reset(Transform t){
		gameObject.SetActive(true);
		head.SetActive(true);
		life=0;
		ent.alive=true;
		myTransform.position=t.position;
		myTransform.rotation=t.rotation;
		stage=0;
		startPos=myTransform.position;
	}

	public virtual void SetTargetPos(Vector3 _targetPos){
		targetPos=_targetPos;
		UpdateTarget();
	}

	public virtual void UpdateTarget(){
		dir=targetPos-startPos;
		initVel=GetInitVel(2000,1250,startPos,targetPos);
		// Flight time is horizontal distance over horizontal speed; for example, 1000 units at
		// initVel.x 500 gives 2 seconds.
		lifeTime=dir.x/initVel.x;
		dir.z=0;
		// The angle is measured from +x and gets the sign of dir.y.
		if(dir.y>0){
			angle=Vector3.Angle(new Vector3(1,0,0),dir);
		}
		else{
			angle=-Vector3.Angle(new Vector3(1,0,0),dir);
		}
	}

	public virtual void OnDestroy(){
		// An explosion that is still playing is left to destroy itself after its fade; an inactive
		// one is destroyed now.
		if(explosion!=null){
			if(explosion.gameObject.activeInHierarchy)
				explosion.toDestroy=true;
			else
				Destroy(explosion.gameObject);
		}
	}

	public virtual void Update(){
		if(!ent.alive){
			if(toDestroy)
				Destroy(this.gameObject);
			gameObject.SetActive(false);
		}
		else if(stage==0){
			if(life<lifeTime){
				life+=TimerController.deltaTime;
			}
			else{
				Explode();
			}
			// The position is set from elapsed life each frame instead of through velocity.
			myTransform.position=GetPathPos(initVel.x,life);
		}
		else if(stage==1){
			// This runs one frame after Explode, so the next Update hides the shell.
			ent.velocity=new Vector3(0,0,0);
			ent.alive=false;
		}
	}

	public virtual void Explode(){
		head.SetActive(false);
		stage=1;
		explosion.damage=explosionDamage;
		explosion.explosionRange=explosionRange;
		explosion.Reset(myTransform);
	}
}
