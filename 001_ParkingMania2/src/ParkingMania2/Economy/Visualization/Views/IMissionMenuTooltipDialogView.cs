/*
 * Tooltip dialog listing a mission's requirements beside its award and extra award views, with a
 * tutorial target for the requirements area. Each requirement has its own setter. The
 * mission-index, vehicle-type and item conditions receive raw current and required values together
 * with an isTrue flag, while the other conditions receive an ICommandData instead.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

// ReSharper disable once CheckNamespace

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IMissionMenuTooltipDialogView : IAbstractTooltipDialogView
		{
				ITooltipTutorialTarget GetRequirementsTooltipTutorialTarget();

				void SetAwardView(IAwardView awardView, IAwardView extraAwardView);

				/// <summary>
				/// Only this condition and the time-since-parent condition take an isActive flag.
				/// </summary>
				void SetRequiredCompleteMissionIndexCondition(int currentMissionIndex, int requiredMissionIndex, bool isTrue, bool isActive);

				void SetRequiredVehicleTypeCondition(VehicleKind currentVehicleType, VehicleKind requiredVehicleType, bool isTrue);

				void SetRequiredItemCondition(ItemType itemType, long currentQuantity, long requiredQuantity, bool isTrue);

				void SetRequiredLuxuryCondition(ICommandData commandData);

				void SetRequiredTimeSinceParentFinishedCondtion(ICommandData commandData, bool isActive);

				void SetRequiredCompletedMissionCountCondition(ICommandData commandData);

				void SetRequiredRankCondition(ICommandData commandData);

				void SetRequiredMoneyTotalCondition(ICommandData commandData);

				void SetRequiredMoneyTotalSpentCondition(ICommandData commandData);

				/// <summary>
				/// This condition takes two ICommandData objects, named selectedCommandData and
				/// levelCommandData. It also takes the car id and kind, plus two maxima: one for
				/// this vehicle and one across all vehicles.
				/// </summary>
				void SetRequiredVehicleLevelCondition(ICommandData selectedCommandData, ICommandData levelCommandData, string carId, VehicleKind vehicleKind,
						int maxVehicleLevel, int maxAllVehicleLevel);

				void SetRequiredVehicleComponentLevelCondition(ICommandData commandData, VehicleComponentType vehicleComponentType,
						int maxVehicleComponentLevel);

				void SetRequiredVehicleComponentUpgradedCondition(ICommandData commandData, string vehicleId, IVehicleSaleInfoLevelBarView view);

				void SetRequiredTotalAnyComponentUpgradedCondition(ICommandData commandData);

				void SetRequiredTotalLightweightComponentUpgradedCondition(ICommandData commandData);

				void SetRequiredTotalPickupComponentUpgradedCondition(ICommandData commandData);
		}
}
