namespace ParkingMania2.GameAnalytics
{
	using System.Collections.Generic;

	/// <summary>
	/// Hands each analytics event to every platform the game reports to; each platform fits the event
	/// to its own limits.
	/// </summary>
	public static class Analytics
	{
		private static readonly List<IAnalyticsPlatform> _platforms = new List<IAnalyticsPlatform>
		{
			new AmazonAnalyticsPlatform()
		};

		public static void SendToAllPlatformEvent(AnalyticEvent analyticEvent)
		{
			foreach (var platform in _platforms)
			{
				platform.SendEvent(analyticEvent);
			}
		}
	}
}
