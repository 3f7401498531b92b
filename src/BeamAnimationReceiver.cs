/*
 * Forwards animation events to the controller's beam weapons, firing one by index or all.
 */
using UnityEngine;
public class BeamAnimationReceiver : MonoBehaviour {
	public BeamWeaponController bwc;
	public void Fire (int _index) {
		bwc.beamWeapons[_index].Fire();
	}
	
	public void AllFire () {
		for (int i=0; i<bwc.beamWeapons.Length; ++i) {
			bwc.beamWeapons[i].Fire();
		}
	}
}
