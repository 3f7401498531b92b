using UnityEngine;

public class ParellaxLayer : MonoBehaviour
{
	public float speedFactor = 1f;	//this layer moves n times the ship does.  
	public Transform myTransform;
	public BuildingLoop[] buildings;		//this layer contains these BuildingLoop controllers
	
	/// <summary>
	/// Must run before Reset, which uses the cached transform and the children found here.
	/// </summary>
	public virtual void Init ()
	{
		myTransform = transform;
		Component[] _bld = GetComponentsInChildren (typeof(BuildingLoop));
		buildings = new BuildingLoop[(_bld.Length)];
		for (int i = 0; i < buildings.Length; i++) {
			buildings [i] = _bld [i] as BuildingLoop;
			buildings [i].Init ();
		}
	}
	
	/// <summary>
	/// Only x returns to 0; y and z are kept.
	/// </summary>
	public virtual void Reset ()
	{
		int i;
		Vector3 v;
		v = myTransform.position;
		v.x = 0;
		myTransform.position = v;
		for (i = 0; i < buildings.Length; i++) {
			buildings [i].Reset ();	
		}
	}
}
