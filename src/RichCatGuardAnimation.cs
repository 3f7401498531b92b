/*
 * Passes the guard's Attack call on to the cat so it launches shells.
 */
using UnityEngine;
public class RichCatGuardAnimation : MonoBehaviour {
	public RichCatController cat;
	public void Attack (){
		cat.LaunchShell ();
	}
}
