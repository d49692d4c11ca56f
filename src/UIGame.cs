using UnityEngine;

/// <summary>
/// The race's HUD: the near-miss multiplier.
/// </summary>
public class UIGame : Singleton<UIGame> 
{
	public UILabel missLabel;
	public GameObject missObj;
}
