/*
 * Base view for a vehicle object that sets health, vehicle parameters and selection. It manages
 * the upgrade views attached to the vehicle, either replacing the whole set at once or installing
 * and uninstalling one view at a time. VehicleObject exposes the underlying object untyped.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	public interface IAbstractVehicleObjectView : IView
	{
		void					SetHealth(float health);
		void					SetVehicleParams(VehicleParameters vehicleParams);
		void					SetIsSelected(bool isSelected);

		void					SetVehicleUpgradeViews(IEnumerable<IAbstractVehicleUpgradeObjectView> views);
		void					InstallVehicleUpgradeView(IAbstractVehicleUpgradeObjectView view);
		void					UninstallVehicleUpgradeView(IAbstractVehicleUpgradeObjectView view);

		object							VehicleObject { get; }
	}
}
