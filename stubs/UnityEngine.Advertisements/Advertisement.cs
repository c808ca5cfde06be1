// Stand-in for the Unity engine (UnityEngine.Advertisements): an ad service that plays a blank ad. It is initialized and
// ready, and a show ends Finished at once through its callback. Only a test's own call (SetReady) makes it not ready;
// a show then ends Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		private static bool _ready = true;

		public static bool isInitialized { get { return true; } }

		public static bool isShowing { get { return false; } }

		public static bool IsReady() { return _ready; }

		public static void SetReady(bool ready) { _ready = ready; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Advertisement.Show: " + (_ready ? "a blank ad played" : "no ad ready") + " for placement " + placementId);
			if (showOptions != null && showOptions.resultCallback != null)
				showOptions.resultCallback(_ready ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
