// Stand-in for UniParse's ParseClass (client of the Parse backend, the game's server): a local store of JSON files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UniParseJSON;
using UnityEngine;

public class ParseClass
{
	// The server's data: classes/NAME/objectId.json (one object each) and functions/NAME.json (a function's
	// whole reply, e.g. {"result": ...}). Set by the start program or a test.
	public static string storeFolder;

	string path;
	Action<Exception> errorCallback;

	public ParseClass(string path)
	{
		this.path = path;
	}

	internal string Folder { get { return Path.Combine(storeFolder, path.TrimStart('/')); } }

	public void SetErrorCallback(Action<Exception> callback)
	{
		errorCallback = callback;
	}

	public ParseInstance New()
	{
		return new ParseInstance(this, new Hashtable(), false);
	}

	public ParseInstanceCollection List()
	{
		return Query(new Hashtable(), null);
	}

	public ParseInstanceCollection ListMatchingRecord(string key, string value, Action done = null)
	{
		Hashtable where = new Hashtable();
		where[key] = value;
		return Query(where, done);
	}

	public ParseInstanceCollection ListQuery(string where)
	{
		return Query((Hashtable)JSONHelper.JsonDecode(where), null);
	}

	ParseInstanceCollection Query(Hashtable where, Action done)
	{
		ParseInstanceCollection result = new ParseInstanceCollection();
		Answer(() => {
			List<ParseInstance> found = new List<ParseInstance>();
			if (Directory.Exists(Folder)) {
				string[] files = Directory.GetFiles(Folder, "*.json");
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files) {
					Hashtable fields = (Hashtable)JSONHelper.JsonDecode(File.ReadAllText(file));
					fields["objectId"] = Path.GetFileNameWithoutExtension(file);
					bool match = true;
					foreach (DictionaryEntry w in where)
						if (!Equals(fields[w.Key], w.Value))
							match = false;
					if (match)
						found.Add(new ParseInstance(this, fields, true));
				}
			}
			result.items = found.ToArray();
			result.isDone = true;
		}, e => { result.error = e.Message; result.isDone = true; }, done);
		return result;
	}

	// The reply is the file functions/NAME.json; a function without one answers with an error.
	public ParseInstance RunCloudCode(Hashtable args, Action done = null)
	{
		ParseInstance pi = new ParseInstance(this, null, false);
		Answer(() => {
			string file = Folder + ".json";
			if (!File.Exists(file))
				throw new FileNotFoundException("no such cloud function");
			pi.json = (Hashtable)JSONHelper.JsonDecode(File.ReadAllText(file));
			pi.isDone = true;
		}, e => { pi.error = e.Message; pi.isDone = true; }, done);
		return pi;
	}

	// Runs a request's work on a later frame, as a reply from the server would arrive, then its
	// callback; a failure marks the request and reaches the error callback instead.
	internal void Answer(Action work, Action<Exception> fail, Action done)
	{
		Engine.NextFrame(() => {
			try {
				work();
			} catch (Exception e) {
				Debug.Log("Parse " + path + ": " + e.Message);
				fail(e);
				if (errorCallback != null)
					errorCallback(e);
				return;
			}
			if (done != null)
				done();
		});
	}
}
