/*
 * Forwards Fire and ActionFinish to the DragonBallController in dc, so another component can fire
 * the ball and end the firing stage.
 */
using UnityEngine;

[System.Serializable]
public class DragonBallFireAction : MonoBehaviour
{
	public DragonBallController dc;
	#region internal functions
	public virtual void Fire()
	{
		dc.Fire();
	}
	
	public virtual void ActionFinish()
	{
		dc.ActionFinish();
	}
	#endregion
}
