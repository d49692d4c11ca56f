/// <summary>
/// Scene indices: 2 is the main menu, 3 the garage, race maps from MnAssets.mapMin on.
/// </summary>
public enum SceneNo
{
	GARAGE_LEVEL = 3
}
