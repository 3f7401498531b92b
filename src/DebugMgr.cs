using UnityEngine;

/// <summary>
/// Debug output that only shows while the cheat toggle isOn is set.
/// </summary>
public static class DebugMgr
{
	public static bool isOn;

	public static void Log(string _msg)
	{
		if (isOn)
			Debug.Log(_msg);
	}
}
