/*
 * Flash starts one sweep, and Update slides the bar from -width/2 to width/2 over time seconds,
 * then hides it; a lerp below 0 means idle.
 */
using UnityEngine;

// A shine sweeping once across the skill button when it becomes ready.
[System.Serializable]
public class FlashBar : MonoBehaviour
{
	public exSprite bar;
	public float width = 120;
	public float time = 0.4f;
	private float lerp = -1;

	public virtual void Flash()
	{
		lerp = 0;
		bar.gameObject.SetActive(true);
	}

	public virtual void Update()
	{
		if(lerp < 0)
			return;
		// Real time, so the shine still sweeps while the time scale is 0.
		lerp += TimerController.realDeltaTime / time;
		if(lerp >= 1)
		{
			lerp = -1;
			bar.gameObject.SetActive(false);
			return;
		}
		Vector3 pos = bar.transform.localPosition;
		pos.x = Mathf.Lerp(-width / 2, width / 2, lerp);
		bar.transform.localPosition = pos;
	}
}
