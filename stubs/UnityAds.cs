// Stand-in for Unity Ads 1.x (UnityEngine.Advertisements): the service is never reached, so it never
// finishes initializing and no ad is ever ready; a Show is answered with ShowResult.Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool allowPrecache { get; set; }
		public static bool isInitialized { get { return false; } }

		public static void Initialize(string appId, bool testMode = false) { }

		public static bool isReady(string zoneId = null) { return false; }

		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(ShowResult.Failed);
			}
		}
	}
}
