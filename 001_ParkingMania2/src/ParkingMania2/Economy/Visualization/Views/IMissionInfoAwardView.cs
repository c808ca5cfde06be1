/*
 * Mission info view that hosts a single award view.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IMissionInfoAwardView : IMissionInfoView, IView
		{
				void SetAwardView(IAwardView view);
		}
}
