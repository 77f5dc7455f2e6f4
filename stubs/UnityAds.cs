// Stand-in for Unity Ads: no ad network. Ready once initialized; Show only logs that an ad was shown.
namespace UnityEngine.Advertisements {

	public static class Advertisement {
		public static bool isSupported = true;
		public static bool isInitialized;

		public static void Initialize (string appId, bool testMode) { isInitialized = true; }
		public static bool isReady () { return isInitialized; }
		public static void Show () { Debug.Log ("Unity ad shown"); }
	}
}
