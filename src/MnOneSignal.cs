/*
 * Initializes OneSignal push notifications, choosing the debug or the release pair of app
 * identifiers from MnDebug.debugMode.
 */
using UnityEngine;
using System.Collections.Generic;

public class MnOneSignal : Singleton<MnOneSignal>
{
	
	void Start()
  {
		if(Singleton<MnDebug>.ins.debugMode)
    {
			OneSignal.Init("YOUR_ONESIGNAL_DEBUG_APP_ID", "YOUR_GOOGLE_DEBUG_PROJECT_NUMBER", HandleNotification);
		}
    else
    {
			OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
		}
	}
	
	private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
  {
	}
}
