/*
 * Mission info view showing a float remaining time.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IMissionInfoTimerView : IMissionInfoView, IView
		{
				void SetRemainTime(float remainTime);
		}
}
