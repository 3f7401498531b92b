/*
 * A coins and fish pair that Unity can serialize.
 */
using System;

[System.Serializable]
public class LevelupCost
{
	public int coins;
	public int fish;
}
