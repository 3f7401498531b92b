using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UniParseJSON;

/// <summary>
/// The game's own event log for its backend: events are queued with their time, kept in a file in
/// persistentDataPath across launches, and uploaded to the Parse class GameEvents when online.
/// </summary>
[Serializable]
public class DataAnalytics : MonoBehaviour
{
	[NonSerialized]
	private static DataAnalytics instance;

	public string fileName = "events.dat";

	private ArrayList events = new ArrayList();
	private bool uploading;

	public static DataAnalytics Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(DataAnalytics)) as DataAnalytics;
		}
		return instance;
	}

	private string GetPath()
	{
		return Application.persistentDataPath + "/" + fileName;
	}

	public virtual void AddEvent(Hashtable _event)
	{
		Hashtable e = new Hashtable(_event);
		e["Time"] = DateTime.UtcNow.ToString("o");
		events.Add(e);
	}

	public virtual void SaveEvents()
	{
		File.WriteAllText(GetPath(), JSONHelper.JsonEncode(events));
	}

	public virtual void LoadEvents()
	{
		if (File.Exists(GetPath()))
			events = JSONHelper.JsonDecode(File.ReadAllText(GetPath())) as ArrayList;
	}

	/// <summary>
	/// Logs the player's standing as an event, then uploads the queue when online.
	/// </summary>
	public virtual void LogStatus()
	{
		Database db = Database.Instance();
		Hashtable status = new Hashtable();
		status["Event"] = "Status";
		status["Level"] = db.GetPlayerLevel();
		status["Coins"] = db.player.GetCoins();
		status["Fish"] = db.player.GetFish();
		status["Stamina"] = db.player.GetStamina();
		AddEvent(status);
		Debug.Log("DataAnalytics: " + JSONHelper.JsonEncode(status) + ", " + events.Count + " events queued");

		if (!uploading && Application.internetReachability != NetworkReachability.NotReachable)
			StartCoroutine(Upload());
	}

	private IEnumerator Upload()
	{
		uploading = true;
		int n = events.Count;
		ParseInstance pi = new ParseClass("/classes/GameEvents").New();
		pi.Set("deviceId", SystemInfo.deviceUniqueIdentifier);
		pi.Set("events", JSONHelper.JsonEncode(events.GetRange(0, n)));
		pi.Create(null);
		while (!pi.isDone)
			yield return null;
		if (pi.error == null)
		{
			events.RemoveRange(0, n);
			SaveEvents();
		}
		uploading = false;
	}
}
