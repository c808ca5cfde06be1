/*
 * Freeride mission view with a destination parking place view.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface ITaxiMissionView : IAbstractFreerideMissionView, IView
		{
				void SetDestinationView(IParkingPlaceView view);
		}
}
