/*
 * Runs a drone that flies near its target, turns to fire its beam, then flies back to its home
 * entity and switches itself off. Update moves it through stages: 0 approaches the target, 1 aims
 * and fires, 2 waits for the beam to finish, and 3 returns home; stage 4 does nothing. Movement is
 * set through ent.velocity, not by moving the transform. SetHome and SetTarget need transforms
 * that carry an Entity, and Reset must run before each launch.
 */
using UnityEngine;

public class Fang : MonoBehaviour {
	public Beam beam;
	public Entity target;
	public Entity home;
	public Transform myTransform;
	
	private float life=0;
	public float lifeTime=2;
	public int damage=1;
	public Entity ent;
	public int stage;

	public ParticleEmitter smoke;
	public WeaponFlag flag;
	public bool toDestroy;

	public exSpriteAnimation beamAnimation;
	public Transform parentTrnasform;
	public float defaultAngle;
	public Vector3 targetPos;

	public AudioClip beamClip;

	private float dist;
	private float total;
	private Vector3 startPos;
	
	// Use this for initialization
	public virtual void Awake () {
		// Caches the transform and the Entity here, because Reset and Update use both.
		myTransform=transform;
		ent=GetComponent(typeof(Entity)) as Entity;
	}
	
	/// <summary>
	/// Resets life, stage and startPos for a new launch from t.
	/// </summary>
	public virtual void Reset(Transform t){
		gameObject.SetActive(true);
		life=0;
		ent.alive=true;
		myTransform.position=t.position;
		Vector3 angles=myTransform.eulerAngles;
		// With the same rule as stage 1, a z of -90 turns the local up axis toward +x, and 90
		// turns it toward -x.
		if(flag==WeaponFlag.Player){
			angles.z=-90;
		}
		else{
			angles.z=90;
		}
		myTransform.eulerAngles=angles;
		beam.flag=flag;
		stage=0;
		startPos=myTransform.position;
		dist=0;
	}
	
	public virtual void Start () {
	}

	public virtual void SetHome(Transform _home){
		home=_home.GetComponent(typeof(Entity)) as Entity;
	}

	public virtual void SetTarget(Transform _target){
		target=_target.GetComponent(typeof(Entity)) as Entity;
	}

	/// <summary>
	/// Interpolates along a straight line from startPos to targetPos; for example, 50 of 200 gives
	/// the point a quarter of the way along.
	/// </summary>
	public virtual Vector3 GetPathPos(float _dist,float _total){
		float precentage=_dist/_total;
		return Vector3.Lerp(startPos,targetPos,precentage);
	}

	// Update is called once per frame
	public virtual void Update () {
		// Death is handled here on the frame after ent.alive is cleared, for example by the
		// arrival check in stage 3.
		if(!ent.alive){
			if(toDestroy)
				Destroy(gameObject);
			else
				gameObject.SetActive(false);
			return;
		}
		// Once life passes lifeTime the drone heads home, but a valid target in the same frame can
		// still set stage 1.
		if(stage==0){
			if(life<lifeTime)
				life+=TimerController.deltaTime;
			else
				stage=3;
			if(target!=null&&target.alive&&target.collider.enabled){
				targetPos=target.myTransform.position;
				// A new random angle is chosen every frame, so the aim point jumps around a circle
				// of radius 200 around the target.
				float random=Random.Range(0,360);
				Vector3 backTar=Vector3.zero;
				backTar.x=targetPos.x+200*Mathf.Cos(random*Mathf.Deg2Rad);
				backTar.y=targetPos.y+200*Mathf.Sin(random*Mathf.Deg2Rad);
				Vector3 targetVector=targetPos-myTransform.position;
				Vector3 targetVelocity=backTar-myTransform.position;
				targetVector.z=0;
				targetVelocity.z=0;
				ent.velocity=targetVelocity.normalized*1500;
				// 20000 is the square of about 141, so the drone stops to fire once it is within
				// about 141 units of the current aim point.
				if(targetVelocity.sqrMagnitude<=20000)
					stage=1;
			}
			else
				stage=3;
		}
		else if(stage==1){
			ent.velocity=new Vector3(0,0,0);
			Vector3 angles=myTransform.eulerAngles;
			if(target!=null&&target.alive&&target.collider.enabled){
				Vector3 targetVector=target.myTransform.position-myTransform.position;
				targetVector.z=0;
				// Vector3.Angle is unsigned, so the sign is taken from x: a negative z turns the
				// up axis toward a target on the right.
				float angle=Vector3.Angle(targetVector,Vector3.up);
				if(targetVector.x>0)
					angles.z=-angle;
				else
					angles.z=angle;
			}
			else
				angles.z=-90;
			myTransform.eulerAngles=angles;
			Fire();
			stage=2;
		}
		else if(stage==2){
			// Waits until the beam object is no longer active before heading home.
			if(!beam.gameObject.activeInHierarchy)
				stage=3;
		}
		else if(stage==3){
			if(home!=null)
				targetPos=home.myTransform.position;
			else
				Explode();
			Vector3 targetVector=targetPos-myTransform.position;
			ent.velocity=targetVector.normalized*2000;
			// 2500 is 50 squared, so the drone counts as arrived within 50 units of home.
			if(targetVector.sqrMagnitude<=2500){
				ent.alive=false;
				ent.velocity=Vector3.zero;
			}
		}
		else if(stage==4){

		}
	}

	public virtual void Explode(){
		Destroy(gameObject);
	}

	public virtual void Fire(){
		// An active beam is not restarted, so repeated calls do not retrigger it.
		if(!beam.gameObject.activeInHierarchy){
			beamAnimation.PlayDefault();
			AudioManager.Instance().PlaySFX(beamClip);
			beam.damage=damage;
			beam.Reset();
		}
	}
}
