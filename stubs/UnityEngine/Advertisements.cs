// Stand-in for the Unity Ads service (UnityEngine.Advertisements): ready once initialized, every ad shown to its end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		public static void Initialize(string gameId, bool testMode) { initialized = true; }
		public static bool IsReady(string zoneId) { return initialized; }
		public static void Show(string zoneId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
