// Stand-in for the Unity engine's plain services: Debug, Time, Application, PlayerPrefs, QualitySettings, RenderSettings, Input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message, 0); }
		public static void LogWarning(object message) { Engine.Print(message, 1); }
		public static void LogError(object message) { Engine.Print(message, 2); }
		public static void LogException(Exception exception) { Engine.Print(exception, 2); }
	}

	public static class Time
	{
		public static float deltaTime, unscaledDeltaTime, time, unscaledTime, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	public static class Application
	{
		/// <summary>The save folder; the host may point it elsewhere.</summary>
		public static string persistentDataPath = Directory.GetCurrentDirectory();
		public static int loadedLevel;
		public static string loadedLevelName;

		/// <summary>From the machine's culture; Unknown where no language of the list fits.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage language;
				return Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out language) ? language : SystemLanguage.Unknown;
			}
		}

		public static void LoadLevel(int index) { Engine.LoadScene(index); }
		public static void LoadLevel(string name) { Engine.LoadScene(name); }
	}

	/// <summary>Kept in a file under Application.persistentDataPath, so that it outlasts the run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;

		static Dictionary<string, string> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (values == null || file != path)
				{
					file = path;
					values = new Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
							values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			return Values.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
		}
		/// <summary>
		/// Writes the file on every call, whereas Unity's PlayerPrefs.SetInt keeps the value in
		/// memory until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
			Save();
		}
		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
				lines.Add(pair.Key + "\t" + pair.Value);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllLines(file, lines);
		}
	}

	public static class QualitySettings
	{
		/// <summary>
		/// A fixed list here; in Unity the names come from the project's quality levels.
		/// </summary>
		public static readonly string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
		static int level;
		public static int GetQualityLevel() { return level; }
		/// <summary>
		/// applyExpensiveChanges is ignored here, while Unity uses it to decide whether to apply
		/// costly changes such as anti-aliasing.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = Mathf.Clamp(index, 0, names.Length - 1); }
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static Color fogColor;
	}

	public static class Input
	{
		/// <summary>The device's tilt; the host sets it.</summary>
		public static Vector3 acceleration;
	}

	public enum SystemLanguage
	{
		Arabic, Chinese, Czech, Danish, Dutch, English, Finnish, French, German, Greek, Hebrew, Hungarian, Indonesian,
		Italian, Japanese, Korean, Norwegian, Polish, Portuguese, Romanian, Russian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}
}
