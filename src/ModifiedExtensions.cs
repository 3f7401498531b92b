using UnityEngine;

// x.Modified(y: 3): a copy of a vector or colour with the named components replaced.
public static class ModifiedExtensions
{
	public static Vector2 Modified(this Vector2 v, float? x = null, float? y = null)
	{
		return new Vector2(x ?? v.x, y ?? v.y);
	}

	public static Vector3 Modified(this Vector3 v, float? x = null, float? y = null, float? z = null)
	{
		return new Vector3(x ?? v.x, y ?? v.y, z ?? v.z);
	}

	public static Color Modified(this Color c, float? r = null, float? g = null, float? b = null, float? a = null)
	{
		return new Color(r ?? c.r, g ?? c.g, b ?? c.b, a ?? c.a);
	}
}
