// Stand-in for NGUI's Localization: reads the game's Localization.csv (KEY,LANGUAGE...) from beside the program.
using System;
using System.Collections.Generic;
using System.IO;

public static class Localization
{
	static string[] languages;
	static Dictionary<string, string[]> table;
	static string current;

	static void Load()
	{
		if (table != null)
			return;
		table = new Dictionary<string, string[]>();
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Localization.csv"));
		string[] header = lines[0].Split(',');
		languages = new string[header.Length - 1];
		Array.Copy(header, 1, languages, 0, languages.Length);
		for (int i = 1; i < lines.Length; i++)
		{
			string[] cells = lines[i].Split(',');
			table[cells[0]] = cells;
		}
	}

	public static string[] knownLanguages { get { Load(); return languages; } }

	public static string language
	{
		get { Load(); return current ?? languages[0]; }
		set { current = value; }
	}

	/// <summary>The key's text in the current language; a key with no entry shows as itself.</summary>
	public static string Get(string key)
	{
		Load();
		string[] cells;
		int column = Array.IndexOf(languages, language) + 1;
		return key != null && table.TryGetValue(key, out cells) && column < cells.Length ? cells[column] : key;
	}
}
