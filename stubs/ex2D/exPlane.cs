// Stand-in for ex2D's exPlane, the base of its 2D planes (nothing is drawn).
using UnityEngine;

public class exPlane : MonoBehaviour
{
	float planeWidth, planeHeight;

	public float width
	{
		get { return planeWidth; }
		set { planeWidth = value; }
	}

	public float height
	{
		get { return planeHeight; }
		set { planeHeight = value; }
	}

	// Would rebuild the mesh from the values set; there is no mesh here.
	public void Commit()
	{
	}
}
