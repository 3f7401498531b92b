using UnityEngine;

/// <summary>
/// The cat shown under the finger while dragging, 100 above the touch. Once let go it falls and
/// is destroyed.
/// </summary>
[System.Serializable]
public class DragCat : MonoBehaviour
{
	public bool drag;

	private float fallTime;

	public virtual void Update()
	{
		if (drag)
		{
			Vector3 pos = Camera.main.ScreenToWorldPoint(InputManager.Instance().mousePos);
			transform.position = new Vector3(pos.x, pos.y + 100, transform.position.z);
			return;
		}
		// Real time, since a tutorial highlight may stop the game clock.
		fallTime += TimerController.realDeltaTime;
		transform.position += new Vector3(0, -1000 * TimerController.realDeltaTime, 0);
		if (fallTime > 1)
			Destroy(gameObject);
	}
}
