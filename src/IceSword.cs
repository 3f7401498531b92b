/*
 * Grows a splinter sprite evenly to scale 1 at speed per second, holds it for duration seconds,
 * shrinks it at 30% of that rate and then destroys it. At speed 5, it grows in 0.2 s and shrinks
 * in about 0.67 s.
 */
using UnityEngine;

public class IceSword : MonoBehaviour {
	public exSprite exsprite;
	public float speed=1;
	public float duration=1;
	public int stage=0;
	public float toggle=0;

	public virtual void Awake(){
		exsprite.scale=new Vector2(0,exsprite.scale.y);
		// Starts at zero, and y is always copied from x so the sprite scales evenly.
		exsprite.scale=new Vector2(exsprite.scale.x,exsprite.scale.x);
	}

	public virtual void Update(){
		if(stage==0){
			if(exsprite.scale.x<1){
				exsprite.scale=new Vector2(exsprite.scale.x+speed*TimerController.deltaTime,exsprite.scale.y);
				exsprite.scale=new Vector2(exsprite.scale.x,exsprite.scale.x);
			}
			else
				stage=1;
		}
		else if(stage==1){
			// toggle counts the time spent holding at full size.
			if(toggle<duration)
				toggle+=TimerController.deltaTime;
			else
				stage=2;
		}
		else if(stage==2){
			if(exsprite.scale.x>0){
				// The scale can dip slightly below zero before the next frame destroys the object.
				exsprite.scale=new Vector2(exsprite.scale.x-speed*TimerController.deltaTime*0.3f,exsprite.scale.y);
				exsprite.scale=new Vector2(exsprite.scale.x,exsprite.scale.x);
			}
			else
				Destroy(gameObject);
		}
	}
}
