// Stand-in for ex2D's exViewportPosition: keeps the viewport position set on it.
using UnityEngine;

public class exViewportPosition : MonoBehaviour
{
	public float y;
}
