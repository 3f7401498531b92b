using System;

/// <summary>
/// A gift for the players of one app version (ConfigHelper.curGameVersion), paid once by
/// Database.CheckUpdateBonus; given is kept in the save.
/// </summary>
[System.Serializable]
public class UpdateBonusRecord
{
	public float version;
	public int coins;
	public int fish;
	public int stamina;
	public bool given;
}
