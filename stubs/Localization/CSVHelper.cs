// Stand-in for the CSV helper of the localization package (used by ConfigHelper and Language).
using System.Collections.Generic;
using System.Text;

public static class CSVHelper
{
	// Splits the text into lines at line breaks outside quotes; empty lines are dropped.
	public static List<string> GetCVSLines(string data)
	{
		List<string> lines = new List<string>();
		StringBuilder line = new StringBuilder();
		bool quoted = false;
		foreach (char c in data)
		{
			if (c == '"')
				quoted = !quoted;
			if (c == '\n' && !quoted)
			{
				AddLine(lines, line);
				continue;
			}
			line.Append(c);
		}
		AddLine(lines, line);
		return lines;
	}

	static void AddLine(List<string> lines, StringBuilder line)
	{
		string s = line.ToString().TrimEnd('\r');
		if (s.Length > 0)
			lines.Add(s);
		line.Clear();
	}

	// Splits one line into fields at commas outside quotes; quotes are removed and "" is a quote.
	public static List<string> GetCVSLine(string line)
	{
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (c == '"')
			{
				if (quoted && i + 1 < line.Length && line[i + 1] == '"')
				{
					field.Append('"');
					i++;
				}
				else
					quoted = !quoted;
			}
			else if (c == ',' && !quoted)
			{
				fields.Add(field.ToString());
				field.Clear();
			}
			else
				field.Append(c);
		}
		fields.Add(field.ToString());
		return fields;
	}
}
