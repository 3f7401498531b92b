/*
 * Display stops any rise still running, restarts it from the origin, and iTween calls Hide on this
 * object after one second.
 */
using UnityEngine;

// The "-1 stamina" that floats up at departure.
[System.Serializable]
public class StaminaDisplay : MonoBehaviour
{
	public GameObject icon;
	public float rise = 80;

	public virtual void Display()
	{
		iTween.Stop(icon);
		icon.SetActive(true);
		icon.transform.localPosition = Vector3.zero;
		iTween.MoveTo(icon, iTween.Hash("islocal", true, "y", rise, "time", 1, "oncompletetarget", gameObject, "oncomplete", "Hide"));
	}

	public virtual void Hide()
	{
		icon.SetActive(false);
	}
}
