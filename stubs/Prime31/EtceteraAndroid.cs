// Stand-in for Prime31's Etcetera Android plug-in (EtceteraAndroid): local notifications, kept in a list.
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	public static List<(int id, long secondsFromNow, string title, string subtitle, string tickerText, string extraData)> scheduledNotifications =
		new List<(int, long, string, string, string, string)>();
	static int lastId;

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		lastId++;
		// Only recorded and logged in this stub; no device notification appears.
		scheduledNotifications.Add((lastId, secondsFromNow, title, subtitle, tickerText, extraData));
		Debug.Log("EtceteraAndroid: notification " + lastId + " in " + secondsFromNow + " s: " + tickerText);
		return lastId;
	}

	public static void cancelAllNotification()
	{
		Debug.Log("EtceteraAndroid: " + scheduledNotifications.Count + " notifications cancelled");
		scheduledNotifications.Clear();
	}
}
