/*
 * Tints every child sprite red on Flash, then fades them back to white as lerp drops by 5 per
 * second of TimerController.deltaTime, about 0.2 s.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ColorFlash : MonoBehaviour {
	public exSprite[] exsprite;
	private float lerp = 0;
	
	public void Reset ()
	{
		Component[] _list = this.GetComponentsInChildren(typeof(exSprite));
		exsprite = new exSprite[_list.Length];
		for(int i = 0 ; i < _list.Length ; i++)
			exsprite[i] = _list[i] as exSprite;
	}
	
	public void Flash ()
	{
		lerp = 1;
	}
	
	public void UpdateColor ()
	{
		for(int i = 0 ; i < exsprite.Length ; i++)
		exsprite[i].color = Color.Lerp(Color.white, Color.red, lerp);
	}
	
	public void Update ()
	{
		if(lerp > 0)
		{
			lerp-= TimerController.deltaTime * 5;
			// Setting lerp to 0 first makes the final color exactly white.
			if(lerp <= 0) {
				lerp = 0;
				UpdateColor();
			}
			else 
				UpdateColor();
		}
	}
	
	public void Main ()
	{
	}
}
