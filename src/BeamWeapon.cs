/*
 * Fires one beam: plays its sound, restarts the halo and beam animations, then resets the beam.
 */
using UnityEngine;
public class BeamWeapon : MonoBehaviour {
	public Beam beam;
	public exSpriteAnimation beamHalo;
	public exSpriteAnimation beamAnimation;
	public AudioClip beamClip;
	public void Fire () {
		AudioManager.Instance().PlaySFX(beamClip);
		beamHalo.PlayDefault();
		beamAnimation.PlayDefault();
		beam.Reset();
	}
}
