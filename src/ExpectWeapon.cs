using System;

/// <summary>
/// A cat the autoplay would like on the board, scored by point.
/// </summary>
public class ExpectWeapon
{
	public Weapon weapon;
	public float point;
}
