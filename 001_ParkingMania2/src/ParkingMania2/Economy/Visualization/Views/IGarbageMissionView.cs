/*
 * Freeride mission view with a destination parking place view.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IGarbageMissionView : IAbstractFreerideMissionView, IView
		{
				void SetDestinationView(IParkingPlaceView view);
		}
}
