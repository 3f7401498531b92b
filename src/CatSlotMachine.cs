using System.Collections;
using UnityEngine;

// The reels of CatSlotMenu. The prize is chosen by CatSlotMenu.GetCat once the spin ends.
[System.Serializable]
public class CatSlotMachine : MonoBehaviour
{
	public exSpriteAnimation reel;
	public float spinTime = 2;

	// _slotType: 0 normal, 1 advance.
	public virtual void SlotCat(int _slotType)
	{
		StartCoroutine(Spin(_slotType));
	}

	public virtual IEnumerator Spin(int _slotType)
	{
		reel.Play(_slotType == 0 ? "SlotNormal" : "SlotAdvance");
		yield return new WaitForSeconds(spinTime);
		reel.Stop();
		MenuSystem.Instance().catSlotMenu.GetCat();
	}
}
