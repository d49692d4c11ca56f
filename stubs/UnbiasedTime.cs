// Replacement for the Unbiased Time plug-in: here the device's clock is trusted, so Now() is the system clock.
using System;

public class UnbiasedTime
{
	static UnbiasedTime instance;
	public static UnbiasedTime Instance { get { return instance ?? (instance = new UnbiasedTime()); } }
	public DateTime Now() { return DateTime.Now; }
}
