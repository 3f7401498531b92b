using UnityEngine;

/// <summary>
/// Turns its transform about z by speed degrees per second.
/// </summary>
[System.Serializable]
public class Rotate : MonoBehaviour
{
	public int speed;

	public virtual void Update()
	{
		Vector3 angles = transform.eulerAngles;
		angles.z += speed * TimerController.deltaTime;
		transform.eulerAngles = angles;
	}
}
