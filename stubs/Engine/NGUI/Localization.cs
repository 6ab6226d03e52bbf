// Stands in for NGUI's Localization: texts read from CSV (KEY, then one column per language) and looked up in the
// current language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	/// <summary>
	/// Language name -> key -> text.
	/// </summary>
	static Dictionary<string, Dictionary<string, string>> mLanguages = new Dictionary<string, Dictionary<string, string>>();
	static List<string> mLanguageNames = new List<string>();
	static string mLanguage;

	/// <summary>
	/// The language Get reads; the first language loaded until one is set.
	/// </summary>
	public static string language
	{
		get
		{
			if (mLanguage == null && mLanguageNames.Count > 0)
				return mLanguageNames[0];
			return mLanguage;
		}
		set { mLanguage = value; }
	}

	/// <summary>
	/// The current language's text for the key, or the key itself when it has none.
	/// </summary>
	public static string Get(string key)
	{
		Dictionary<string, string> texts;
		string text;
		string lang = language;
		if (key != null && lang != null && mLanguages.TryGetValue(lang, out texts) && texts.TryGetValue(key, out text) && !string.IsNullOrEmpty(text))
			return text;
		return key;
	}

	/// <summary>
	/// Reads a CSV whose first row is the header (KEY, then language names) and each later row a key with its
	/// text per language, added to the texts loaded before.
	/// </summary>
	public static void LoadCSV(TextAsset asset, bool merge)
	{
		List<List<string>> rows = ReadCSV(asset.text);
		if (rows.Count == 0)
			return;

		List<string> header = rows[0];
		for (int c = 1; c < header.Count; c++)
		{
			string name = header[c].Trim();
			if (name.Length == 0 || mLanguages.ContainsKey(name))
				continue;
			mLanguages[name] = new Dictionary<string, string>();
			mLanguageNames.Add(name);
		}

		for (int r = 1; r < rows.Count; r++)
		{
			List<string> row = rows[r];
			string key = row[0].Trim();
			if (key.Length == 0)
				continue;
			for (int c = 1; c < header.Count && c < row.Count; c++)
			{
				string name = header[c].Trim();
				if (name.Length == 0)
					continue;
				mLanguages[name][key] = row[c];
			}
		}
	}

	/// <summary>
	/// Splits CSV text into rows of fields. A quoted field may hold commas, line breaks and doubled quotes.
	/// </summary>
	static List<List<string>> ReadCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		int i = 0;
		if (text.Length > 0 && text[0] == '\uFEFF')
			i = 1;

		for (; i < text.Length; i++)
		{
			char ch = text[i];
			if (quoted)
			{
				if (ch == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else
					{
						quoted = false;
					}
				}
				else
				{
					field.Append(ch);
				}
			}
			else if (ch == '"')
			{
				quoted = true;
			}
			else if (ch == ',')
			{
				row.Add(field.ToString());
				field.Length = 0;
			}
			else if (ch == '\r' || ch == '\n')
			{
				if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					i++;
				row.Add(field.ToString());
				field.Length = 0;
				AddRow(rows, row);
				row = new List<string>();
			}
			else
			{
				field.Append(ch);
			}
		}
		row.Add(field.ToString());
		AddRow(rows, row);
		return rows;
	}

	/// <summary>
	/// Blank lines are skipped.
	/// </summary>
	static void AddRow(List<List<string>> rows, List<string> row)
	{
		if (row.Count == 1 && row[0].Length == 0)
			return;
		rows.Add(row);
	}
}
