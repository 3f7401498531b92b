using UnityEngine;

[System.Serializable]
public class FrozenShellAnimEvent : MonoBehaviour 
{
	public FrozenGunController frozenGunCtrl;

	/// <summary>
	/// Called by the attack animation event so the shell leaves at the right frame of the clip.
	/// </summary>
	public void LaunchShell () {
		frozenGunCtrl.LaunchShell ();
	}
	
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	}
}
