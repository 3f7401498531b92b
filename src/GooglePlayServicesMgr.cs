/*
 * Finds the scene's GooglePlayServicesMgr on first use and caches it, and starts Play Games
 * sign-in after logging the call through DebugMgr.
 */
using System;
using UnityEngine;

[Serializable]
public class GooglePlayServicesMgr : MonoBehaviour
{
	[NonSerialized]
	private static GooglePlayServicesMgr instance;

	public static GooglePlayServicesMgr Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(GooglePlayServicesMgr)) as GooglePlayServicesMgr;
		}
		return instance;
	}

	public virtual void Authenticate()
	{
		DebugMgr.Log("PlayGameServices.authenticate");
		PlayGameServices.authenticate();
	}
}
