using System;

/// <summary>
/// Paid once when the player reaches the level.
/// </summary>
[System.Serializable]
public class LevelBonus
{
	public int coins;
	public int fish;
}
