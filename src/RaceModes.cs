/// <summary>
/// MnRoom.raceMode of the online race.
/// </summary>
public static class RaceModes
{
	public const int ONLINE = 2;
}
