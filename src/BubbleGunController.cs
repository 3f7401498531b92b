/*
 * Runs a bubble-gun skill from a pool of bubbles built in Awake. Open starts a charge. After
 * chargeInterval, Update fires pooled bubbles every fireInterval for duration seconds. It then
 * waits until no bubble is alive before returning to stage 0, so Open is refused until the last
 * bubble is gone. OnDestroy removes the pooled bubble objects.
 */
using UnityEngine;
public class BubbleGunController : MonoBehaviour {
	int stage;
	
	public AudioClip fireVoice;
	
	public float toggle;
	public ShipSkill skill;
	public float duration = 3.0f;
	public float chargeInterval = 2.0f;
	public int bulletPoolSize = 10;
	public BubbleBall[] bulletPool;
	public GameObject bullet;
	public int damage = 10;
	
	public WeaponFlag flag;
	public Transform gun;
	
	public float fireToggle;
	public float fireInterval = 0.3f;
	public float baseInterval = 40;
	public int baseDamage;
	public float baseDuration;
	public float baseFireInterval = 1;
	
	public AudioClip bubbleClip;
	
	public void Awake () {
		// The pool size is fixed here, so at most bulletPoolSize bubbles can be alive at once.
		bulletPool = new BubbleBall[bulletPoolSize];
		for (int i=0; i<bulletPool.Length; ++i) {
			GameObject go = GameObject.Instantiate (bullet, transform.position, transform.rotation) as GameObject;
			bulletPool[i] = go.GetComponent (typeof(BubbleBall)) as BubbleBall;
			go.SetActive(false);
		}
		
		if (skill!=null){
			skill.levelUpFunc = new CallableAction(LevelUp);
			skill.openFunc = new CallableAction(Open);
			skill.rebornFunc = new CallableAction(Reborn);
		}
	}
	
	public void Start () {
	}
	
	public void Reborn () {
		gameObject.SetActive(true);
	}
	
	public void Update () {
		if (stage==0){
			return;
		}else if (stage==1){
			if (toggle<chargeInterval){
				toggle += TimerController.deltaTime;
			}else{
				if (fireVoice!=null)
					AudioManager.Instance().PlayVoice(fireVoice);
				toggle = 0;
				stage = 2;
				// Starting fireToggle at fireInterval makes the first bubble fire on the first
				// firing frame.
				fireToggle = fireInterval;
			}
		}else if (stage ==2){
			if (toggle<duration){
				toggle += TimerController.deltaTime;
			}else{
				toggle = 0;
				stage = 3;
			}
			// With fireInterval 0.3 and 0.1 s frames, fireToggle goes 0.3 (fire, becomes 0.1),
			// then 0.2, then 0.3 (fire again); any overshoot is carried, not dropped.
			if (fireToggle>=fireInterval){
				fireToggle += TimerController.deltaTime;
				fireToggle -= fireInterval;
				Fire ();
			}else
				fireToggle += TimerController.deltaTime;
		}else if (stage ==3){
			if (CheckClose ()){
				Finish ();
			}
		}
	}
	
	public void Open () {
		if (stage==0 && skill.Fire ()) {
			toggle = 0;
			stage = 1;
		}
	}
	
	public bool CheckClose () {
		for (int i=0; i<bulletPool.Length; ++i) {
			if (bulletPool[i].alive){
				return false;
			}
		}
		return true;
	}
	
	public void Close () {
		stage = 0;
	}
	
	public void Finish () {
		Close ();
	}
	
	/// <summary>
	/// Takes the first bubble that is not alive; if every bubble is alive, nothing fires and no
	/// sound plays.
	/// </summary>
	public void Fire (){
		for (int i=0; i<bulletPool.Length; ++i) {
			if (!bulletPool[i].alive){
				AudioManager.Instance().PlaySFX(bubbleClip);
				bulletPool[i].Reset (gun);
				bulletPool[i].flag = flag;
				bulletPool[i].damage = damage;
				break;
			}
		}
	}
	
	public void LevelUp () {
		skill.interval = baseInterval;
		fireInterval = baseFireInterval;
		damage = baseDamage;
	}
	
	public void OnDestroy () {
		for (int i=0; i<bulletPool.Length; ++i) {
			if (bulletPool[i]!=null)
				GameObject.Destroy(bulletPool[i].gameObject);
		}
	}
}
