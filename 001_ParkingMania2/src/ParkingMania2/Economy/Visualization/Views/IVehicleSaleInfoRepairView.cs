/*
 * Vehicle repair state: float health, a broken flag with its remaining broken time, vehicle
 * parameters, and integer health points with an immediate flag.
 */
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IVehicleSaleInfoRepairView : IView
		{
				void SetHealth(float health);

				void SetIsBroken(bool isBroken);

				void SetBrokenRemainTime(float time);

				void SetVehicleParams(VehicleParameters vehicleParams);

				void SetHealthPoints(int healthPoints, bool immediate);
		}
}
