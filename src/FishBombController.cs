/*
 * Runs a timed skill that opens the ship's mouth and launches a stream of pooled FishBomb
 * projectiles. Awake wires Open, LevelUp and Reborn into the ShipSkill, and Start fills the pool
 * with inactive bombs. Open moves stage from 0 to 1. Update then waits one second, shakes the
 * camera and enters stage 2, where it fires a bomb every fireInterval until duration ends. Finish
 * then closes the mouth and returns to stage 0.
 */
using UnityEngine;

public class FishBombController : MonoBehaviour
{
	public ShipSkill skill;
	public GameObject fishBombPrefab;
	public FishBomb[] fishPool;
	public int poolSize = 20;
	private CameraController cc;
	private InputManager im;
	public int damage = 50;
	private float toggle = 0;
	private int stage;
	public float duration = 5;
	private float fireToggle;
	public float fireInterval = .2f;
	public GameObject ship;
	public AudioClip launchClip;
	public Transform fireTransform;
	public AudioClip whaleClip;



	public virtual void Awake () {
		if(skill != null){
			skill.levelUpFunc = new CallableAction(LevelUp);
			skill.openFunc = new CallableAction(Open);
			skill.rebornFunc = new CallableAction(Reborn);
		}
		cc = CameraController.Instance();
		im = InputManager.Instance();
	}
	// Use this for initialization
	public virtual void Start () {
		fishPool = new FishBomb[poolSize];
		for(int i = 0; i < fishPool.Length; i++)
		{
			GameObject newFish = (GameObject)Instantiate(fishBombPrefab, transform.position, transform.rotation);
			fishPool[i] = newFish.GetComponent(typeof(FishBomb)) as FishBomb;
			newFish.SetActive(false);
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(stage == 0)
		{
			return;
		}else if(stage == 1)
		{
			if(toggle < 1)
			{
				toggle += TimerController.deltaTime;
			}else
			{
				CameraController.Instance().ShakeCamera(5, duration);
				toggle = 0;
				stage = 2;
			}
		}else if(stage == 2)
		{
			if(fireToggle < fireInterval)
			{
				fireToggle += TimerController.deltaTime;
			}else
			{
				Fire();
				// Subtracting the interval instead of zeroing keeps the overshoot: with an
				// interval of 0.2 and a 0.25 tick, the next shot comes 0.05 s sooner.
				fireToggle -= fireInterval;
				fireToggle += TimerController.deltaTime;
			}
			if(toggle < duration)
			{
				toggle += TimerController.deltaTime;
			}else
			{
				toggle += TimerController.deltaTime;
				toggle -= duration;
				Finish();
			}
		}
	}
	void OnDestroy()
	{
		for(int i = 0; i < fishPool.Length; i++)
		{
			// Idle or missing bombs are destroyed now; live ones are flagged so they destroy
			// themselves once their smoke has drained.
			if(fishPool[i] == null || !fishPool[i].ent.alive)
			{
				if(fishPool[i] != null)
				{
					Destroy(fishPool[i].gameObject);
				}
			}else
			{
				fishPool[i].toDestroy = true;
			}
		}
	}
	public virtual void Fire () {
		// Reuses the first bomb whose Entity is not alive; if all poolSize bombs are in flight,
		// this tick launches nothing.
		for(int i = 0; i < fishPool.Length; i++)
		{
			if(!fishPool[i].ent.alive)
			{
				AudioManager.Instance().PlaySFX( launchClip );
				fishPool[i].Reset(fireTransform);
				fishPool[i].damage = damage;
				break;
			}
		}
	}
	public virtual void Reborn () {
		gameObject.SetActive(true);
	}
	public virtual void Finish () {
		ship.animation.Play ("WhaleMouthClose");
		stage = 0;
	}
	public virtual void Open () {
		if( stage == 0 && skill.Fire() ){
			ship.animation.Play("WhaleMouthOpen");
			AudioManager.Instance().PlaySFX( whaleClip );
			stage = 1;
			fireToggle = 0;
		}
	}
	public virtual void LevelUp () {
		
	}
}
