/*
 * Forwards the Attack and Ready animation events to the panda controller, and ignores them while
 * no controller is set.
 */
using UnityEngine;
[System.Serializable]
public class PandaAttackAnimation : MonoBehaviour {
	public PandaController cat;

	public virtual void  Attack (){
		if(cat != null )
			cat.Attack();
	}
	public virtual void  Ready (){
		if(cat != null)
			cat.Ready();
	}
}
