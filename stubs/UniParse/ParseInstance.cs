// Stand-in for UniParse's ParseInstance (one object of the Parse backend, or a cloud function's reply).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using UniParseJSON;

public class ParseInstance
{
	public bool isDone;
	public string error;
	// The object's fields (objectId included once stored), or a cloud function's whole reply.
	public Hashtable json;

	ParseClass parseClass;

	internal ParseInstance(ParseClass parseClass, Hashtable json, bool isDone)
	{
		this.parseClass = parseClass;
		this.json = json;
		this.isDone = isDone;
	}

	public void Set(string key, object value)
	{
		json[key] = value;
	}

	public T Get<T>(string key)
	{
		object v = json[key];
		if (v == null)
			return default(T);
		return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
	}

	public void Create(Action done)
	{
		json["objectId"] = Guid.NewGuid().ToString("N").Substring(0, 10);
		Save(done);
	}

	public void Update(Action done)
	{
		Save(done);
	}

	void Save(Action done)
	{
		isDone = false;
		error = null;
		parseClass.Answer(() => {
			Directory.CreateDirectory(parseClass.Folder);
			File.WriteAllText(Path.Combine(parseClass.Folder, json["objectId"] + ".json"), JSONHelper.JsonEncode(json));
			isDone = true;
		}, e => { error = e.Message; isDone = true; }, done);
	}
}
