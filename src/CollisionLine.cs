using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An enemy path drawn in the scene: the nodes, and the origin they are measured from (a placed
/// node is node - offset + spawn point).
/// </summary>
[System.Serializable]
public class CollisionLine : MonoBehaviour
{
	public List<Vector3> nodes = new List<Vector3>();
	public Vector3 offset;
}
