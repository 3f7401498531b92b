using UnityEngine;

/// <summary>
/// Marks the spot, a child of the ship, where a combo ship or a subship sits.
/// </summary>
[System.Serializable]
public class SecondaryShipPos : MonoBehaviour
{
}
