/*
 * Runs a skill that opens a skull mouth, drains every enemy's health for duration seconds, then
 * closes, heals the player and removes what it holds. Open moves from stage 0 to 1 and fades the
 * eyes in. Update waits interval seconds, then starts the particles and camera shake. In stage 2
 * it hurts all enemies each frame and publishes this transform as EnemyManager.mouthTarget. When
 * duration ends, the Finish coroutine fades the eyes, returns to stage 0 and two seconds later
 * destroys the child Entities.
 */
using UnityEngine;
using System.Collections;

public class SkullheartController : MonoBehaviour
{
	public GameObject ship;
	public ShipSkill skill;
	private CameraController cc;
	private InputManager im;
	public AudioClip skullClip;
	public AudioClip eatClip;
	private int stage;
	private float toggle;
	public ParticleEmitter boom;
	public float duration;
	private float fireToggle;
	public float interval = 1;
	public ParticleSystem ps;
	public ParticleSystem ps2;
	public exSprite eye1;
	public exSprite eye2;
	private EnemyManager em;
	public float damage = 1;



	public virtual void Awake () {
		if(skill != null){
			skill.levelUpFunc = new CallableAction(LevelUp);
			skill.openFunc = new CallableAction(Open);
			skill.rebornFunc = new CallableAction(Reborn);
		}
		cc = CameraController.Instance();
		im = InputManager.Instance();
		cc = CameraController.Instance();
		im = InputManager.Instance();
		em = EnemyManager.Instance();
	}
	// Use this for initialization
	public virtual void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// Cleared every frame before the stage check, so mouthTarget points here only on frames
		// spent in stage 2.
		em.mouthTarget = null;
		if(stage == 0)
		{
			return;
		}else if(stage == 1)
		{
			if(fireToggle < interval)
			{
				fireToggle += TimerController.deltaTime;
			}else
			{
				ps.Play();
				ps2.Play();
				stage = 2;
				cc.ShakeCamera(3, duration);
				fireToggle -= interval;		
				fireToggle += TimerController.deltaTime;
			}
		}else if(stage == 2)
		{
			if(toggle < duration)
			{
				toggle += TimerController.deltaTime;
				em.mouthTarget = transform;
				foreach(Enemy enemy in em.GetEnemyList())
				{
					// Scaling by deltaTime makes damage a per-second rate: with damage 1 and
					// duration 3, each enemy loses about 3 in total.
					enemy.Hurt(damage * TimerController.deltaTime, HurtType.Suicide, WeaponType.None);
				}
			}else
			{
				ps.Stop();
				ps2.Stop();
				toggle -= duration;
				toggle += TimerController.deltaTime;

				StartCoroutine(Finish());
			}
		}
	}
	public virtual void Reborn () {
		gameObject.SetActive(true);
	}
	public virtual IEnumerator Finish () {
		Color targetColor = default(Color);

		targetColor = eye1.color;
		targetColor.a = 0;
		TweenHelper.ColorTo(eye1.gameObject, .5f, targetColor, iTween.LoopType.none);

		targetColor = eye2.color;
		targetColor.a = 0;
		TweenHelper.ColorTo(eye2.gameObject, 1f, targetColor, iTween.LoopType.none);

		ship.animation.Play("SkullHeart_MouthClose");
		// Set before the yield so Update no longer enters stage 2 and does not start Finish again
		// during the two-second wait.
		stage = 0;
		yield return new WaitForSeconds(2);

		cc.ShakeCamera(10, 1);
		boom.Emit();
		AudioManager.Instance().PlaySFX(eatClip);
		AudioManager.Instance().PlaySFX(skullClip);
		Component[] coms = GetComponentsInChildren(typeof(Entity));
		int i = 0;
		// Heals 200 for each active Entity found on this object or its children before destroying
		// them; three entities give 600.
		PlayerController.Instance().Heal(coms.Length * 200);
		for(i = 0; i < coms.Length; i++)
		{
			Destroy(coms[i].gameObject);
		}

	}
	public virtual void Open () {
		if( stage == 0 && skill.Fire() ){
			ship.animation.Play("SkullHeart_MouthOpen");
			stage = 1;
			fireToggle = 0;
			toggle = 0;

			Color targetColor = default(Color);

			targetColor = eye1.color;
			targetColor.a = 1;
			TweenHelper.ColorTo(eye1.gameObject, .5f, targetColor, iTween.LoopType.none);
			
			targetColor = eye2.color;
			targetColor.a = 1;
			TweenHelper.ColorTo(eye2.gameObject, 1f, targetColor, iTween.LoopType.none);
		}
	}
	public virtual void LevelUp () {
		
	}
}
