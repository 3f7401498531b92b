/*
 * Fades a background sprite's alpha. Show resets alpha to 0 and fades up at speed per tick, and
 * Hide fades down. Update stops the fade at the bound that matches the sign of speed, and destroys
 * the object when it reaches 0.
 */
using UnityEngine;

[System.Serializable]
public class BGFade : MonoBehaviour
{
	public exSprite fade;
	public float maxAlpha = 0.6f;
	public float speed = 1f;
	public bool fading;
	
	public new virtual void Start()
	{
	}

	public new virtual void Update()
	{
		if(fading)
		{
			var alpha = fade.color.a + (speed * TimerController.realDeltaTime);
			
			var color = fade.color;
			color.a = alpha;
			
			fade.color = color;
		}
		
		// A positive speed stops and clamps at maxAlpha, and a negative speed stops at 0. Setting
		// speed to 0 keeps either branch from firing again.
		if(fade.color.a >= maxAlpha && speed > 0 )
		{
			speed = 0;
			fading = false;
			
			var num = Mathf.Clamp(fade.color.a,0,maxAlpha);
			var color = fade.color;
			color.a = num;
			
			fade.color = color;
		}
		
		if(fade.color.a <= 0 && speed < 0)
		{
			speed = 0;
			fading = false;
			
			var num = Mathf.Clamp(fade.color.a,0,maxAlpha);
			var color = fade.color;
			color.a = num;
			
			fade.color = color;

			Destroy(this.gameObject);
        }
    }

	public new virtual void Show(float _z)
	{
		int num = 0;
		var color = fade.color;
		var alpha = num;
		color.a = alpha;
		
		fade.color = color;
		speed = 1f;
		fading = true;
		
		// _z places the overlay in depth each time it is shown.
		float z = _z;
		var position = transform.position;
		position.z = z;
		
		transform.position = position;
		collider.enabled = true;
	}
	
	public new virtual void Hide()
	{
		speed = -1f;
		fading = true;
		collider.enabled = false;
	}
}
