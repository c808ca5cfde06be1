/*
 * Tooltip dialog for a vehicle component menu entry. It receives the component type and lock
 * state, plus the vehicle's required, current and max levels. It also gets card counts toward the
 * next level (remaining, required and collected) and the component's own current and max level.
 * Two parameter sets come last, one for the vehicle and one for the upgrade.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	public interface IVehicleComponentMenuTooltipDialogView : IAbstractTooltipDialogView
	{
		void SetComponentType(VehicleComponentType componentType);
		void SetLocked(bool isLocked);
		void SetRequiredVehicleLevel(int level);
		void SetCurrentVehicleLevel(int level);
		void SetMaxVehicleLevel(int level);
		void SetRemainCardsToNextLevel(int level);
		void SetRequiredCardsToNextLevel(int cards);
		void SetCollectedCardsToNextLevel(int cards);
		void SetCurrentLevel(int level);
		void SetMaxLevel(int level);
		void SetVehicleParameters(VehicleParameters vehicleParameters);
		void SetVehicleUpgradeParameters(VehicleParameters vehicleParameters);
	}
}
