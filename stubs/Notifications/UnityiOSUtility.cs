// Stand-in for the game's iOS notification plug-in (UnityiOSUtility): local alarms, kept in a list.
using System.Collections.Generic;
using UnityEngine;

public static class UnityiOSUtility
{
	public static List<(string message, float seconds)> notifyAlarms = new List<(string, float)>();

	public static void SetNotifyAlarm(string message, float seconds)
	{
		notifyAlarms.Add((message, seconds));
		Debug.Log("UnityiOSUtility: alarm in " + seconds + " s: " + message);
	}

	public static void RemoveNotifyAlarm()
	{
		Debug.Log("UnityiOSUtility: " + notifyAlarms.Count + " alarms removed");
		notifyAlarms.Clear();
	}
}
