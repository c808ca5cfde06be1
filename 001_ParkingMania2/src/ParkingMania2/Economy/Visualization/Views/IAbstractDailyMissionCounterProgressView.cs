/*
 * Daily mission counter with a required count, a current count and a float progress; the latter
 * two take an immediate flag.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IAbstractDailyMissionCounterProgressView : IAbstractDailyMissionElementProgressView, IView
		{
				void SetRequiredCount(long count);

				void SetCurrentCount(long count, bool immediate);

				void SetCounterProgress(float progress, bool immediate);
		}
}
