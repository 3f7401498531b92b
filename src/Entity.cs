using UnityEngine;

/// <summary>
/// Moving body of the player, the enemies and the projectiles: each frame the position advances by
/// velocity (units per second), unless velocityOff hands the position to a path. A dead body keeps
/// moving, so the wrecked player sinks.
/// </summary>
[System.Serializable]
public class Entity : MonoBehaviour
{
	public Vector3 velocity;
	public bool velocityOff;
	public bool alive;
	[System.NonSerialized]
	public Transform myTransform;

	public virtual void Awake()
	{
		myTransform = transform;
	}

	public virtual bool CanTarget()
	{
		return alive && collider.enabled;
	}

	public virtual void Update()
	{
		if (!velocityOff)
			myTransform.position += velocity * TimerController.deltaTime;
	}
}
