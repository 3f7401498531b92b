using UnityEngine;

/// <summary>
/// A background segment of a parallax layer: once it is loopLength/2 behind the camera it jumps
/// ahead by loopLength.
/// </summary>
[System.Serializable]
public class BuildingLoop : MonoBehaviour
{
	public float loopLength = 2048;

	private Vector3 startPos;

	public virtual void Init()
	{
		startPos = transform.localPosition;
	}

	public virtual void Reset()
	{
		transform.localPosition = startPos;
	}

	public virtual void Update()
	{
		if (CameraController.Instance().transform.position.x - transform.position.x > loopLength / 2)
			transform.position += new Vector3(loopLength, 0, 0);
	}
}
