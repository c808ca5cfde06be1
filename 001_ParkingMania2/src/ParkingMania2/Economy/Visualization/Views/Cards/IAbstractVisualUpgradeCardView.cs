/*
 * Declares the card view contract for a visual upgrade. Callers set a car id, an upgrade id, an
 * upgrade type and vehicle parameters.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	public interface IAbstractVisualUpgradeCardView : IAbstractCardView
	{
		void								SetCarId(string carId);
		void								SetUpgradeId(string upgradeId);
		void								SetUpgradeType(UpgradeType upgradeType);
		void								SetUpgradeParams(VehicleParameters vehicleParameters);
	}
}
