// Replacement of the NGUI 3 plug-in: Localization, the key -> text table read from Resources/Localization (English and Chinese columns).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string mLanguage = "English";
	static Dictionary<string, string[]> mTable;
	static string[] mColumns;

	/// <summary>Current language: "Chinese" picks the Chinese column, anything else English.</summary>
	public static string language
	{
		get { return mLanguage; }
		set { mLanguage = string.IsNullOrEmpty(value) ? "English" : value; }
	}

	/// <summary>The text of the key in the current language; the key itself when it is missing.</summary>
	public static string Get(string key)
	{
		if (string.IsNullOrEmpty(key)) return key;
		if (mTable == null && !Load()) return key;
		string[] row;
		if (!mTable.TryGetValue(key, out row)) return key;
		int col = ColumnOf(mLanguage == "Chinese" ? "Chinese" : "English");
		if (col < 0 || col >= row.Length) col = 1;
		return col < row.Length ? row[col] : key;
	}

	/// <summary>Reads the table from the "Localization" text asset; false when it is not found.</summary>
	static bool Load()
	{
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset == null || string.IsNullOrEmpty(asset.text)) return false;
		Load(asset.text);
		return true;
	}

	/// <summary>Replaces the table by this text (first line: KEY,English,Chinese).</summary>
	static void Load(string csv)
	{
		Dictionary<string, string[]> table = new Dictionary<string, string[]>();
		List<string[]> rows = ParseCsv(csv);
		string[] header = null;
		for (int i = 0; i < rows.Count; i++)
		{
			string[] row = rows[i];
			if (row.Length == 0 || string.IsNullOrEmpty(row[0])) continue;
			if (header == null)
			{
				header = row;
				continue;
			}
			table[row[0]] = row;
		}
		mColumns = header ?? new string[] { "KEY", "English", "Chinese" };
		mTable = table;
	}

	static int ColumnOf(string name)
	{
		for (int i = 1; i < mColumns.Length; i++)
		{
			if (mColumns[i].Trim() == name) return i;
		}
		return -1;
	}

	// CSV: fields split by commas; a field starting with a quote runs to the closing quote,
	// "" inside it stands for one quote, and it may hold commas and line breaks.
	static List<string[]> ParseCsv(string text)
	{
		List<string[]> rows = new List<string[]>();
		List<string> fields = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool quoted = false;
		bool fieldStarted = false;
		int i = 0;
		if (text.Length > 0 && text[0] == '\uFEFF') i = 1;
		for (; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						sb.Append('"');
						i++;
					}
					else
					{
						quoted = false;
					}
				}
				else
				{
					sb.Append(c);
				}
				continue;
			}
			if (c == '"' && sb.Length == 0)
			{
				quoted = true;
				fieldStarted = true;
			}
			else if (c == ',')
			{
				fields.Add(sb.ToString());
				sb.Length = 0;
				fieldStarted = true;
			}
			else if (c == '\r' || c == '\n')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				if (fieldStarted || sb.Length > 0) fields.Add(sb.ToString());
				if (fields.Count > 0) rows.Add(fields.ToArray());
				fields.Clear();
				sb.Length = 0;
				fieldStarted = false;
			}
			else
			{
				sb.Append(c);
				fieldStarted = true;
			}
		}
		if (fieldStarted || sb.Length > 0) fields.Add(sb.ToString());
		if (fields.Count > 0) rows.Add(fields.ToArray());
		return rows;
	}
}
