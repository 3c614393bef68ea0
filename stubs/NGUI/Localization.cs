// Stand-in for NGUI's Localization: reads the CSV TextAsset "Localization" (header KEY,EN,...; then key,text).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// A text with a comma, quote or line break is quoted "like ""this"""; the two letters \n in a text
// mean a line break. A missing key gives the key; a language without a column uses the first one.
public static class Localization
{
	public static string language = "EN";

	static string[] sLanguages;
	static Dictionary<string, string[]> sTexts;

	public static string Get(string key)
	{
		if (sTexts == null)
			Load();
		string[] texts;
		if (key == null || !sTexts.TryGetValue(key, out texts))
			return key;
		int column = System.Array.IndexOf(sLanguages, language);
		if (column < 0)
			column = 0;
		return column < texts.Length ? texts[column] : key;
	}

	static void Load()
	{
		sLanguages = new string[0];
		sTexts = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null)
			return;
		List<List<string>> rows = ReadCsv(asset.text);
		if (rows.Count == 0)
			return;
		sLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		for (int i = 1; i < rows.Count; i++)
		{
			if (rows[i].Count < 2 || rows[i][0].Length == 0)
				continue;
			string[] texts = rows[i].GetRange(1, rows[i].Count - 1).ToArray();
			for (int j = 0; j < texts.Length; j++)
				texts[j] = texts[j].Replace("\\n", "\n");
			sTexts[rows[i][0]] = texts;
		}
	}

	static List<List<string>> ReadCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"')
					field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"')
					field.Append(text[++i]);
				else
					quoted = false;
			}
			else if (c == '"')
				quoted = true;
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Clear();
			}
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					i++;
				row.Add(field.ToString());
				field.Clear();
				rows.Add(row);
				row = new List<string>();
			}
			else
				field.Append(c);
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
