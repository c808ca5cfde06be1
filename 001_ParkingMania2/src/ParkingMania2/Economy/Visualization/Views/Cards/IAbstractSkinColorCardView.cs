/*
 * Card for a skin or colour upgrade, given a car id, an upgrade id and type, vehicle parameters
 * and a colour index.
 */
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
		public interface IAbstractSkinColorCardView : IAbstractCardView
		{
				void SetCarId(string carId);

				void SetUpgradeId(string upgradeId);

				void SetUpgradeType(UpgradeType upgradeType);

				void SetUpgradeParams(VehicleParameters vehicleParameters);

				void SetColorIndex(int colorIndex);
		}
}
