/*
 * Forces the panda into its fly animation state every frame while the component is enabled.
 */
using UnityEngine;
[System.Serializable]
public class PandaDrag : MonoBehaviour {
	public Animator pandaAnimator;
	
	public virtual void  Update (){
		pandaAnimator.Play("CAT13_fly");
	}
}
