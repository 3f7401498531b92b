/*
 * Drives an enemy positron gun as a stage machine. The Open coroutine fades the glow in for a
 * second and then fires. Update counts toggle up to the positron's duration. Finish then fades the
 * glow out before Close sets stage 0. Start copies the base damage and duration onto the positron.
 */
using System.Collections;
using UnityEngine;
public class EnemyPositronGunController : MonoBehaviour {
	public Positron positron;
	public int stage;
	
	public AlphaChange glow;
	
	public float toggle;
	public float baseInterval = 40;
	public float baseDuration;
	public float baseDamage;
	
	public AudioClip positronClip;
	
	public void Awake () {
		
	}
	
	public void Start () {
		positron.damage = baseDamage;
		positron.duration = baseDuration;
	}
	
	public void Update () {
		if (stage==0){
			return;
		}else if (stage ==1){
			return;
		}else if (stage==2){
			if (toggle>=positron.duration){
				// Stage 3 waits out the 1 s fade, so Finish starts once and its Close sets stage 0.
				stage = 3;
				StartCoroutine(Finish());
			}else
				toggle += TimerController.deltaTime;
		}
	}
	
	public IEnumerator Open () {
		if (stage==0){
			toggle = 0;
			stage = 1;
			glow.FadeIn(1);
			yield return new WaitForSeconds(1f);
			Fire ();
		}
	}
	
	public void Close () {
		stage = 0;
	}
	
	public IEnumerator Finish () {
		glow.FadeOut(1);
		yield return new WaitForSeconds(1f);
		Close ();
	}
	
	public void Fire (){
		stage = 2;
		// A positron that is still active is left running, but stage still moves to 2.
		if (!positron.gameObject.activeInHierarchy){
			AudioManager.Instance().PlaySFX(positronClip);
			positron.Reset ();
		}
	}
}
