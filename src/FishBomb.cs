/*
 * Drives one pooled projectile. Reset launches it from a given transform, and Update flies it
 * rightward along a sine wave whose speed grows with its age. Explode runs on timeout or on
 * hitting an enemy; it stops the projectile and hides the head. The projectile then waits for its
 * smoke to drain and marks its Entity dead. On the following frame it either deactivates itself
 * for reuse or destroys itself when toDestroy is set.
 */
using UnityEngine;

public class FishBomb : MonoBehaviour
{
	public Entity ent;
	public float damage;
	public ParticleEmitter smoke;
	public GameObject head;
	private int stage;
	public bool toDestroy;
	public GameObject boom;
	private float life;
	public float lifeTime;
	private Vector3 dir;
	private float targetRotation;
	private float frequent;
	private float offset;
	private float factor;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!ent.alive)
		{
			if(toDestroy)
			{
				Destroy(gameObject);
			}else
			{
				gameObject.SetActive(false);
			}
		}else
		{
			if(stage == 0)
			{
				if(life < lifeTime)
				{
					life += TimerController.deltaTime;
				}else
				{
					Explode();
				}
				// Both axes scale with life, so the bomb starts at rest and speeds up; at life 0.5
				// the x speed is 1250. The next line replaces the straight-line y with the wave.
				ent.velocity = dir.normalized * 2500 * life;
				ent.velocity.y  = Mathf.Sin((Time.time + offset) * frequent) * factor * life;
				// Skipped near zero speed so the heading keeps its last value; the sign flip tilts
				// the z rotation toward the direction of travel.
				if(!(Mathf.Abs(ent.velocity.x) + Mathf.Abs(ent.velocity.y) <= 0.1f)){
						if(ent.velocity.x > 0){
							targetRotation = -Vector3.Angle(ent.velocity, Vector3.up);
						}else{
							targetRotation = Vector3.Angle(ent.velocity, Vector3.up);
						}
				}
			}else if(stage == 1)
			{
				ent.velocity = new Vector3(0, 0, 0);
				if(smoke.particleCount == 0)
				{
					ent.alive = false;
				}
			}
		}
		Vector3 angles = ent.myTransform.eulerAngles;
		angles.z = Mathf.LerpAngle(ent.myTransform.eulerAngles.z, targetRotation, TimerController.deltaTime * 15);
		ent.myTransform.eulerAngles = angles;
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.CompareTag("Enemy"))
		{
			Enemy e = other.gameObject.GetComponent(typeof(Enemy)) as Enemy;
			e.Hurt(damage, HurtType.Shell, WeaponType.None);
			Explode();
		}
	}
	public virtual void Reset (Transform t) {
		gameObject.SetActive(true);
		head.SetActive(true);
		life = 0;
		ent.alive = true;
		// The int overload of Random.Range excludes the max, so the y offset is -400..399,
		// frequent is 5..9 and factor is 800..1499.
		ent.myTransform.position = t.position + new Vector3(0, Random.Range(-400, 400), -0.1f);
		ent.myTransform.rotation = t.rotation;
		dir = new Vector3(1, 0, 0);
		offset = Random.Range(0, Mathf.PI);
		frequent = Random.Range(5, 10);
		factor = Random.Range(800, 1500);
		collider.enabled = true;
		stage = 0;
		smoke.emit = true;
	}
	public virtual void Explode () {
		stage = 1;
		AudioManager.Instance().PlayExplosion();
		head.SetActive(false);
		smoke.emit = false;
		collider.enabled = false;
		Instantiate(boom, ent.myTransform.position, Quaternion.identity);

	}
}
