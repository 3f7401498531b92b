/*
 * Starts the bomber's attack while the player stays inside its trigger: the bomb drops onto the
 * current cat slot, if there is one, and the bomber retreats. Once the bomb is dropped, further
 * contacts are ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class DropBombLanucher : MonoBehaviour
{
	
	public DropBomb dropBomb;
	public EnemyBomber enemyBomber;
	
	public AudioClip launchClip;
	
	public DropBombLanucher()
	{
	}

	public virtual void  OnTriggerStay(Collider _other)
	{
		if (dropBomb.IsDropped())
			return;
		
		if (_other.CompareTag("Player"))
		{
			EquipSlot slot = InputManager.Instance().GetCatSlot();
			if (slot != null)
			{
				AudioManager.Instance().PlaySFX( launchClip );
				dropBomb.Drop(slot.transform);
			}
			enemyBomber.Retreat();
		}
	}

	
	public virtual void  Main()
	{
	}
}
