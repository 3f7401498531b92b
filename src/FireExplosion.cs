/*
 * Runs a flame that grows while firing and shrinks after it stops. Fire starts the emitters,
 * enables the collider and sets stage 1. Update then grows the fire sprite toward rangeWidth by
 * rangeLength in about one second of TimerController time. StopFire sets stage 2, which shrinks
 * the sprite; when y reaches zero the collider is disabled and stage 3 ends all damage.
 */
using UnityEngine;

public class FireExplosion : MonoBehaviour {
	public ParticleEmitter pe;
	public float damage;
	public exSprite fire;
	public WeaponFlag flag;
	public Transform myTransform;
	public float rangeWidth=10;
	public float rangeLength=50;
	public int stage=0;
	public ParticleSystem ps;

	public virtual void Fire(){
		if(pe!=null)
			pe.emit=true;
		if(ps!=null)
			ps.Play();
		stage=1;
		collider.enabled=true;
	}
	
	public virtual void StopFire(){
		if(pe!=null)
			pe.emit=false;
		if(ps!=null)
			ps.Stop();
		stage=2;
	}
	
	public virtual void Start () {
		collider.enabled=false;
	}
	
	public virtual void Update () {
		if(stage==1){
			if(fire.scale.x<rangeWidth){
				// Adding deltaTime times the range each frame reaches the full size in about one
				// second, and the last step can overshoot it slightly.
				fire.scale=new Vector2(fire.scale.x+TimerController.deltaTime*rangeWidth,fire.scale.y);
			}
			if(fire.scale.y<rangeLength){
				fire.scale=new Vector2(fire.scale.x,fire.scale.y+TimerController.deltaTime*rangeLength);
			}
		}
		else if(stage==2){
			if(fire.scale.x>0){
				fire.scale=new Vector2(fire.scale.x-TimerController.deltaTime*rangeWidth,fire.scale.y);
			}
			// Only the y scale decides when shrinking ends.
			if(fire.scale.y>0){
				fire.scale=new Vector2(fire.scale.x,fire.scale.y-TimerController.deltaTime*rangeLength);
			}
			else{
				collider.enabled=false;
				stage=3;
			}
		}
	}

	public virtual void OnTriggerStay(Collider other){
		if(stage==3)
			return;
		if(flag==WeaponFlag.Player){
			if(other.gameObject.CompareTag("Enemy")){
				Enemy e=other.gameObject.GetComponent(typeof(Enemy)) as Enemy;
				Vector3 vector=other.transform.position-transform.position;
				vector.z=0;
				// Damage falls off linearly out to twice rangeLength. With rangeLength 50, an
				// enemy 25 away gets 1-25/100 = 0.75 of the damage, and anything beyond 100 away
				// gets none.
				float precentage=vector.magnitude/(rangeLength*2);
				precentage=1-precentage;
				precentage=Mathf.Clamp01(precentage);
				// With the default fixed step of 0.02 s, fixedDeltaTime*50 is 1, so each physics
				// step applies the scaled damage, also scaled by the time scale.
				e.Hurt(damage*precentage*Time.fixedDeltaTime*50*Time.timeScale,HurtType.Explosion,WeaponType.FireGun);
			}
		}
		else if(flag==WeaponFlag.Enemy){
			if(other.gameObject.CompareTag("Player")){
				PlayerController pc=other.gameObject.GetComponent(typeof(PlayerController)) as PlayerController;
				// The player takes the full damage on each physics step, with no distance falloff.
				pc.Hurt(damage,HurtType.Explosion);
			}
		}
	}
}
