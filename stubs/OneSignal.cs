// Stand-in for the OneSignal push service: Init keeps the app's ID and its notification handler; nothing is sent here.
using System.Collections.Generic;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static string appId;
	public static NotificationReceived handler;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationDelegate)
	{
		OneSignal.appId = appId;
		handler = notificationDelegate;
	}
}
