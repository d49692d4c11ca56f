/// <summary>
/// MnRoom.raceMode of the single race.
/// </summary>
public static class RaceMode
{
	public const int SoloCompetion = 0;
}
