/*
 * Runs an ice burst placed by Reset at a given transform. Update grows its sprite by 3 per second
 * while the alpha fades in at 3 per second, then fades out. After that the object is hidden, or
 * destroyed if toDestroy is set. The whole cycle lasts about two thirds of a second and ends near
 * scale 2. While the object is active, a sphere collider of radius explosionRange damages
 * overlapping targets on every physics step. Reset also fires an optional IceGenerator.
 */
using UnityEngine;

public class FrozenExplosion : MonoBehaviour {
	public Transform myTransform;
	public int stage=0;
	public exSprite exsprite;
	public WeaponFlag flag;
	public float damage=1;
	public bool toDestroy;
	public int explosionRange;
	public SphereCollider expCollider;

	public int damageCount=0;

	public IceGenerator generator;

	public virtual void Awake(){
		// Starts fully transparent so nothing shows before the first Reset.
		Color color=exsprite.color;
		color.a=0;
		exsprite.color=color;
	}

	public virtual void Reset(Transform _t){
		gameObject.SetActive(true);
		myTransform.position=_t.position;
		stage=0;
		Color color=exsprite.color;
		color.a=0;
		exsprite.color=color;
		// The range-based scale, for example 5 for range 40, is replaced with zero a few lines
		// below, so the sprite always starts at zero size. Its growth does not depend on
		// explosionRange.
		exsprite.scale=new Vector2(explosionRange*5/40f,explosionRange*5/40f);
		exsprite.scale=new Vector2(exsprite.scale.x,exsprite.scale.x);
		expCollider.radius=explosionRange;
		exsprite.scale=new Vector2(0,exsprite.scale.y);
		exsprite.scale=new Vector2(exsprite.scale.x,0);
		damageCount=0;
		int rotateVal=Random.Range(0,360);
		Vector3 angles=exsprite.transform.eulerAngles;
		angles.z=rotateVal;
		exsprite.transform.eulerAngles=angles;
		if(generator!=null)
			generator.Explode();
	}

	// Use this for initialization
	public virtual void Start () {
	
	}

	// Update is called once per frame
	public virtual void Update () {
		exsprite.scale=new Vector2(exsprite.scale.x+3*TimerController.deltaTime,exsprite.scale.y);
		exsprite.scale=new Vector2(exsprite.scale.x,exsprite.scale.y+3*TimerController.deltaTime);
		// Stage 0 fades in, and stage 1 fades out and then retires the object.
		if(stage==0){
			if(exsprite.color.a<1){
				Color color=exsprite.color;
				color.a=exsprite.color.a+3*TimerController.deltaTime;
				exsprite.color=color;
			}
			else
				stage=1;
		}
		else if(stage==1){
			if(exsprite.color.a>0){
				Color color=exsprite.color;
				color.a=exsprite.color.a-3*TimerController.deltaTime;
				exsprite.color=color;
			}
			else{
				if(toDestroy)
					Destroy(gameObject);
				else
					gameObject.SetActive(false);
			}
		}
	}

	public virtual void OnTriggerStay(Collider other){
		if(flag==WeaponFlag.Player){
			if(other.gameObject.CompareTag("Enemy")){
				Enemy e=other.gameObject.GetComponent(typeof(Enemy)) as Enemy;
				// Damage does not depend on stage, so targets are hurt for as long as they
				// overlap, even during the fade-out. The fixedDeltaTime*50 factor is 1 at the
				// default 0.02 s step.
				e.Hurt(damage*Time.fixedDeltaTime*50*Time.timeScale,HurtType.Freeze,WeaponType.FrozenGun);
			}
		}
		else if(flag==WeaponFlag.Enemy){
			if(other.gameObject.CompareTag("Player")){
				PlayerController pc=other.gameObject.GetComponent(typeof(PlayerController)) as PlayerController;
				// Unlike the flame, the player's damage here is also scaled per physics step.
				pc.Hurt(damage*Time.fixedDeltaTime*50*Time.timeScale,HurtType.Freeze);
			}
		}
	}
}
