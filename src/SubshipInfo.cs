using System;

/// <summary>
/// One support-ship place on the ship prefab, indexed like ShipData.catsAndSubShips.
/// </summary>
[System.Serializable]
public class SubshipInfo
{
	public SubshipType type;
	public SecondaryShipPos posInfo;
}
