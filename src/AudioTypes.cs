/// <summary>
/// Index into AudioSources.customAudio.
/// </summary>
public enum AudioTypes
{
	Engine
}
