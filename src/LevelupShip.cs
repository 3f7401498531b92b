using System;

/// <summary>
/// What one level-up adds to a ship: the entry at level i is the gain from level i to i+1.
/// </summary>
[System.Serializable]
public class LevelupShip
{
	public int levelHP;
	public int levelDamage;
}
