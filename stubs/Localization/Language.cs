// Stand-in for the localization package's Language class: texts by sheet and key from data/strings.csv.
using System;
using System.Collections.Generic;
using System.IO;

public enum LanguageCode
{
	English,
	ZHCN,
	Chinese = ZHCN
}

public static class Language
{
	// The strings file (lines "sheet,key,text"); when unset, data/strings.csv in the nearest
	// folder above the program or the working directory that has one.
	public static string path
	{
		get { return file; }
		set { file = value; texts = null; }
	}

	static string file;
	static Dictionary<string, string> texts;
	static LanguageCode current = LanguageCode.English;

	public static string Get(string key, string sheet)
	{
		if (texts == null)
			texts = Load();
		string text;
		return texts.TryGetValue(sheet + "\n" + key, out text) ? text : key;
	}

	public static LanguageCode CurrentLanguage()
	{
		return current;
	}

	public static bool IsCharacterBasedLanguage()
	{
		return current == LanguageCode.ZHCN;
	}

	static Dictionary<string, string> Load()
	{
		Dictionary<string, string> table = new Dictionary<string, string>();
		string f = file ?? Find(AppContext.BaseDirectory) ?? Find(Directory.GetCurrentDirectory());
		if (f == null || !File.Exists(f))
			return table;
		foreach (string line in CSVHelper.GetCVSLines(File.ReadAllText(f)))
		{
			List<string> fields = CSVHelper.GetCVSLine(line);
			if (fields.Count >= 3)
				table[fields[0] + "\n" + fields[1]] = fields[2];
		}
		return table;
	}

	static string Find(string dir)
	{
		for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
		{
			string csv = Path.Combine(d.FullName, "data", "strings.csv");
			if (File.Exists(csv))
				return csv;
		}
		return null;
	}
}
