// Stand-in for the Unity engine (UnityEngine.Advertisements): an ad service that never has an ad ready; a show ends Failed at once.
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
		public static bool isInitialized { get { return false; } }

		public static bool isShowing { get { return false; } }

		public static bool IsReady() { return false; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.LogWarning("Advertisement.Show: placement " + placementId + " is not ready");
			if (showOptions != null && showOptions.resultCallback != null)
				showOptions.resultCallback(ShowResult.Failed);
		}
	}
}
