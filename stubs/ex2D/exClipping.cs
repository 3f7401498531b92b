// Stand-in for ex2D's exClipping: a plane that keeps the planes it clips.
using System.Collections.Generic;

public class exClipping : exPlane
{
	readonly List<exPlane> planes = new List<exPlane>();

	public void AddPlane(exPlane plane)
	{
		planes.Add(plane);
	}
}
