/*
 * Declares the contract for an upgradable card view that shows one vehicle component upgrade.
 * Callers set the car id, the component type and the vehicle parameters.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	public interface IAbstractVehicleUpgradeCardView : IAbstractUpgradableCardView
	{
		void								SetCarId(string carId);
		void								SetUpgradeType(VehicleComponentType vehicleComponentType);
		void								SetUpgradeParams(VehicleParameters vehicleParameters);
	}
}
