// Stand-in for the Unity engine (UnityEngine.Advertisements): an ad service that never has an ad ready.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isInitialized { get { return false; } }

		public static bool IsReady() { return false; }
	}
}
