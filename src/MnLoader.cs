using UnityEngine;

/// <summary>
/// Loads scenes by index or name.
/// </summary>
public class MnLoader : Singleton<MnLoader> 
{
	public void LoadLevel(byte levelNo, bool showLoading)
	{
		Application.LoadLevel(levelNo);
	}

	public void LoadLevel(string levelName, bool showLoading)
	{
		Application.LoadLevel(levelName);
	}
}
