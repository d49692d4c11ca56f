using UnityEngine;
using System.IO;

/// <summary>
/// Byte store beside PlayerPrefs: one file a key under Application.persistentDataPath.
/// </summary>
public static class StPlayerPrefs
{
	static string Folder()
	{
		return Path.Combine(Application.persistentDataPath, "StPlayerPrefs");
	}

	public static void Set(string key, byte[] value)
	{
		Directory.CreateDirectory(Folder());
		File.WriteAllBytes(Path.Combine(Folder(), key), value);
	}

	/// <summary>
	/// Null when nothing is stored under key.
	/// </summary>
	public static byte[] Get(string key)
	{
		string path = Path.Combine(Folder(), key);
		return File.Exists(path) ? File.ReadAllBytes(path) : null;
	}

	public static void DeleteAll()
	{
		if(Directory.Exists(Folder()))
			Directory.Delete(Folder(), true);
	}
}
