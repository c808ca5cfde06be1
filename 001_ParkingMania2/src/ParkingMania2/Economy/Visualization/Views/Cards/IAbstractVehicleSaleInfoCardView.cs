/*
 * Upgradable card bound to a vehicle through its car id, its VehicleSaleInfo object and store
 * vehicle parameters.
 */
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
		public interface IAbstractVehicleSaleInfoCardView : IAbstractUpgradableCardView
		{
				void SetCarId(string carId);

				void SetVehicleObject(VehicleSaleInfo vehicle);

				void SetStoreVehicleParams(VehicleParameters vehicleParameters);
		}
}
