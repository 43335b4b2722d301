// Stand-ins for two ad services, not rebuilt: Unity Ads (UnityEngine.Advertisements) and Vungle.
// After initialization each has an ad ready; showing one ends it at once. Only a test's own call
// takes an ad away or makes a Unity ad end skipped.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static bool initialized;
		/// <summary> Set by a test only. </summary>
		internal static bool adReady = true;
		internal static ShowResult result = ShowResult.Finished;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string gameId, bool testMode) {
			initialized = true;
		}

		public static bool IsReady() {
			return initialized && adReady;
		}

		public static void Show(string placementId, ShowOptions options) {
			Debug.Log("Unity Ads: showing an ad");
			if (options != null && options.resultCallback != null) options.resultCallback(IsReady() ? result : ShowResult.Failed);
		}
	}
}

public static class Vungle {
	static bool initialized;
	/// <summary> Set by a test only. </summary>
	internal static bool adReady = true;

	public static event Action onAdEndedEvent;

	public static void init(string androidAppId, string iosAppId, string windowsAppId) {
		initialized = true;
	}

	public static bool isAdvertAvailable() {
		return initialized && adReady;
	}

	public static void playAd(bool incentivized, string user, int orientation) {
		if (!isAdvertAvailable()) return;
		UnityEngine.Debug.Log("Vungle: showing an ad");
		if (onAdEndedEvent != null) onAdEndedEvent();
	}
}
