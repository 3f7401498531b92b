/*
 * Base for value displays: SetValue takes a fraction and does nothing here.
 */
using UnityEngine;

public class UIValue : MonoBehaviour {
	
	public virtual void Start()
	{
	}

	public virtual void SetValue(float _percentage)
	{
	}
}
