/*
 * Base daily mission element view, holding a completed flag and the VehicleKind it applies to.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IAbstractDailyMissionElementProgressView : IView
		{
				void SetIsCompleted(bool isCompleted);

				void SetVehicleKind(VehicleKind vehicleKind);
		}
}
