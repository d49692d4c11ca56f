using UnityEngine;

/// <summary>
/// Keeps the managers' object across scene loads and sets the quality level by name.
/// </summary>
public class MnApplication : Singleton<MnApplication>
{
	void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Matches QualitySettings' names without regard to case; an unknown name changes nothing.
	/// </summary>
	public void SetQualityLevel(string quality)
	{
		string[] names = QualitySettings.names;
		for(int i=0; i<names.Length; i++)
		{
			if(string.Equals(names[i], quality, System.StringComparison.OrdinalIgnoreCase))
				QualitySettings.SetQualityLevel(i);
		}
	}
}
