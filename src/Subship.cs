using UnityEngine;

/// <summary>
/// Endless-mode support ship beside the player ship. A Weapon ship's gun fires on its own, a Repair
/// ship heals the player every healInterval seconds, and a Gold ship's 10% coin bonus is paid on
/// the result screen.
/// </summary>
[System.Serializable]
public class Subship : MonoBehaviour
{
	public Ship ship;
	public SubshipType type;
	public float healInterval = 5;
	public float healPoint = 20;

	private float toggle;

	public virtual void Init(SecondaryShipPos _pos)
	{
		gameObject.SetActive(true);
		transform.localPosition = _pos.transform.localPosition;
		toggle = 0;
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public virtual void Update()
	{
		if (type != SubshipType.Repair || !ship.ent.alive)
			return;
		toggle += TimerController.deltaTime;
		if (toggle >= healInterval)
		{
			toggle -= healInterval;
			PlayerController.Instance().Heal(healPoint);
		}
	}
}
