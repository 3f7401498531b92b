// Stand-in for Unity's engine (UnityEngine): PlayerPrefs kept in playerprefs.txt under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// One line per key: kind (i, f, s), tab, escaped key, tab, escaped value.
		static Dictionary<string, object> values;
		static string loadedFrom;
		static bool dirty;

		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				// Unity's PlayerPrefs do not depend on persistentDataPath. Here, a changed path
				// flushes pending values to the old file and loads a separate store from the new
				// folder.
				if (values != null && loadedFrom == path) return values;
				Flush();
				values = new Dictionary<string, object>();
				loadedFrom = path;
				if (File.Exists(path))
					foreach (var line in File.ReadAllLines(path))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
							: p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return values;
			}
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
		static void Set(string key, object value) { Values[key] = value; dirty = true; }

		public static int GetInt(string key) => Get(key, 0);
		public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
		public static float GetFloat(string key) => Get(key, 0f);
		public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
		public static string GetString(string key) => Get(key, "");
		public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static void DeleteAll() { Values.Clear(); dirty = true; }
		public static void Save() { dirty = true; Flush(); }

		// Written at Save and at the end of every Engine.Step.
		internal static void Flush()
		{
			if (!dirty || values == null) return;
			var sb = new StringBuilder();
			foreach (var kv in values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, sb.ToString());
			dirty = false;
		}
		internal static void Unload() { values = null; loadedFrom = null; dirty = false; }
	}
}
