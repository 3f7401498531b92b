using UnityEngine;

/// <summary>
/// Counts the combos in a row; at comboTimes the ship calls a combo ship armed with the combo cat's
/// weapon (player level 3 and up). A broken combo sends it away.
/// </summary>
[System.Serializable]
public class ComboReinforcementMgr : MonoBehaviour
{
	[System.NonSerialized]
	private static ComboReinforcementMgr instance;

	public int comboTimes = 3;

	private int count;

	public static ComboReinforcementMgr Instance()
	{
		if (instance == null)
			instance = FindObjectOfType(typeof(ComboReinforcementMgr)) as ComboReinforcementMgr;
		return instance;
	}

	public virtual int GetComboTimes()
	{
		return comboTimes;
	}

	public virtual void Check(WeaponType _type)
	{
		count++;
		if (count == comboTimes && Database.Instance().GetPlayerLevel() >= 3)
			PlayerController.Instance().ship.InitComboShip(_type);
	}

	public virtual void Reset()
	{
		count = 0;
		PlayerController.Instance().ship.HideComboShip();
	}
}
