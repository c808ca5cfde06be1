/*
 * Mission tooltip view whose presenter, a MissionMenuTooltipDialogPresenter for free ride
 * missions, fills one setter per start requirement. RequiredConditionWidget lines receive a label,
 * a number and a met flag, while CommandDataWidget lines receive the command data itself. Award
 * views and the vehicle level bar are built elsewhere and only parented under their own roots
 * here. Some lines are hidden by an explicit flag and others by a None value; the rest keep the
 * visibility the prefab gave them.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Missions;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using ParkingMania2.UGUI.Widgets.Tutorial;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
		/// <summary>
		/// Tooltip of a mission in the missions menu: its award and extra award, and one line per
		/// start requirement. Value requirements show the required value in their met or unmet
		/// colours; the others explain their command data. A requirement that doesn't apply is
		/// hidden.
		/// </summary>
		public class MissionMenuTooltipDialogView : AbstractTooltipDialogView, IMissionMenuTooltipDialogView
		{
				#region Fields

				[SerializeField]
				private Transform _awardViewRoot;

				[SerializeField]
				private Transform _extraAwardViewRoot;

				[SerializeField]
				private TooltipTutorialTargetWidget _requirementsTooltipTutorialTarget;

				[SerializeField]
				private RequiredConditionWidget _completeMissionIndexConditionWidget;

				[SerializeField]
				private RequiredConditionWidget _vehicleTypeConditionWidget;

				[SerializeField]
				private RequiredConditionWidget _itemConditionWidget;

				[SerializeField]
				private CommandDataWidget _luxuryConditionWidget;

				[SerializeField]
				private CommandDataWidget _timeSinceParentFinishedConditionWidget;

				[SerializeField]
				private CommandDataWidget _completedMissionCountConditionWidget;

				[SerializeField]
				private CommandDataWidget _rankConditionWidget;

				[SerializeField]
				private CommandDataWidget _moneyTotalConditionWidget;

				[SerializeField]
				private CommandDataWidget _moneyTotalSpentConditionWidget;

				[SerializeField]
				private CommandDataWidget _selectedVehicleConditionWidget;

				[SerializeField]
				private RequiredConditionWidget _vehicleLevelConditionWidget;

				[SerializeField]
				private RequiredConditionWidget _vehicleComponentLevelConditionWidget;

				[SerializeField]
				private CommandDataWidget _vehicleComponentUpgradedConditionWidget;

				[SerializeField]
				private Transform _vehicleSaleInfoLevelBarViewRoot;

				[SerializeField]
				private CommandDataWidget _totalAnyComponentUpgradedConditionWidget;

				[SerializeField]
				private CommandDataWidget _totalLightweightComponentUpgradedConditionWidget;

				[SerializeField]
				private CommandDataWidget _totalPickupComponentUpgradedConditionWidget;

				#endregion

				protected override IEntityPresenter CreatePresenter()
				{
						return new MissionMenuTooltipDialogPresenter<IFreerideMission, IMissionMenuTooltipDialogView>(this);
				}

				#region IMissionMenuTooltipDialogView

				/// <summary>
				/// Gives tutorial steps the requirements area as a tooltip target.
				/// </summary>
				public ITooltipTutorialTarget GetRequirementsTooltipTutorialTarget()
				{
						return _requirementsTooltipTutorialTarget;
				}

				/// <summary>
				/// Either view is null when its award has none.
				/// </summary>
				public void SetAwardView(IAwardView awardView, IAwardView extraAwardView)
				{
						if (awardView != null)
						{
								_awardViewRoot.AddChild(awardView.ToAbstractView().transform, false);
						}
						if (extraAwardView != null)
						{
								// The extra award view is marked as extra before it is parented
								// under its own root.
								extraAwardView.SetIsExtra(true);
								_extraAwardViewRoot.AddChild(extraAwardView.ToAbstractView().transform, false);
						}
				}

				public void SetRequiredCompleteMissionIndexCondition(int currentMissionIndex, int requiredMissionIndex, bool isTrue, bool isActive)
				{
						// Visibility follows isActive alone, and the content is filled either way,
						// using the required index with the "MissionIndex" label.
						_completeMissionIndexConditionWidget.gameObject.SetActive(isActive);
						_completeMissionIndexConditionWidget.SetContent("MissionIndex", requiredMissionIndex, isTrue);
				}

				public void SetRequiredVehicleTypeCondition(VehicleKind currentVehicleType, VehicleKind requiredVehicleType, bool isTrue)
				{
						// The kind's enum name is the label and its numeric value is the shown
						// number.
						_vehicleTypeConditionWidget.SetContent(requiredVehicleType.ToString(), (long)requiredVehicleType, isTrue);
				}

				/// <summary>
				/// Shown only when an item is required.
				/// </summary>
				public void SetRequiredItemCondition(ItemType itemType, long currentQuantity, long requiredQuantity, bool isTrue)
				{
						// The content is still set while the line is hidden, then with the label
						// "None".
						_itemConditionWidget.gameObject.SetActive(itemType != ItemType.None);
						_itemConditionWidget.SetContent(itemType.ToString(), requiredQuantity, isTrue);
				}

				public void SetRequiredLuxuryCondition(ICommandData commandData)
				{
						// The luxury, completed count, rank and money lines have no visibility
						// flag; their widgets show whatever the command data says.
						_luxuryConditionWidget.SetCommandData(commandData);
				}

				public void SetRequiredTimeSinceParentFinishedCondtion(ICommandData commandData, bool isActive)
				{
						// Shown or hidden by isActive, and the command data is applied whether or
						// not the line is visible.
						_timeSinceParentFinishedConditionWidget.gameObject.SetActive(isActive);
						_timeSinceParentFinishedConditionWidget.SetCommandData(commandData);
				}

				public void SetRequiredCompletedMissionCountCondition(ICommandData commandData)
				{
						_completedMissionCountConditionWidget.SetCommandData(commandData);
				}

				public void SetRequiredRankCondition(ICommandData commandData)
				{
						_rankConditionWidget.SetCommandData(commandData);
				}

				public void SetRequiredMoneyTotalCondition(ICommandData commandData)
				{
						_moneyTotalConditionWidget.SetCommandData(commandData);
				}

				public void SetRequiredMoneyTotalSpentCondition(ICommandData commandData)
				{
						_moneyTotalSpentConditionWidget.SetCommandData(commandData);
				}

				/// <summary>
				/// The level line shows the best level a vehicle of this kind can reach, the best of
				/// the named vehicle when there is one.
				/// </summary>
				public void SetRequiredVehicleLevelCondition(ICommandData selectedCommandData, ICommandData levelCommandData, string carId, VehicleKind vehicleKind,
						int maxVehicleLevel, int maxAllVehicleLevel)
				{
						// The selected vehicle line takes its command data as given, while the
						// level line is built from numbers.
						_selectedVehicleConditionWidget.SetCommandData(selectedCommandData);
						// A null or empty carId chooses maxAllVehicleLevel, otherwise
						// maxVehicleLevel. For example, carId "" with 12 and 8 shows 12, and a set
						// carId shows 8. The met flag comes from levelCommandData.IsOk().
						_vehicleLevelConditionWidget.SetContent(vehicleKind.ToString(), string.IsNullOrEmpty(carId) ? maxAllVehicleLevel : maxVehicleLevel, levelCommandData.IsOk());
				}

				public void SetRequiredVehicleComponentLevelCondition(ICommandData commandData, VehicleComponentType vehicleComponentType,
						int maxVehicleComponentLevel)
				{
						// VehicleComponentType.None hides the line. Otherwise it shows the
						// component type's name and maxVehicleComponentLevel, met when the command
						// data is OK.
						_vehicleComponentLevelConditionWidget.gameObject.SetActive(vehicleComponentType != VehicleComponentType.None);
						_vehicleComponentLevelConditionWidget.SetContent(vehicleComponentType.ToString(), maxVehicleComponentLevel, commandData.IsOk());
				}

				public void SetRequiredVehicleComponentUpgradedCondition(ICommandData commandData, string vehicleId, IVehicleSaleInfoLevelBarView view)
				{
						_vehicleComponentUpgradedConditionWidget.SetCommandData(commandData);
						// The level bar is optional: with a null view only the command data line
						// is updated, and each non-null call adds another child.
						if (view != null)
						{
								_vehicleSaleInfoLevelBarViewRoot.AddChild(view.ToAbstractView().transform, false);
						}
				}

				/// <summary>
				/// The three total upgraded lines each just pass their command data to their own
				/// widget.
				/// </summary>
				public void SetRequiredTotalAnyComponentUpgradedCondition(ICommandData commandData)
				{
						_totalAnyComponentUpgradedConditionWidget.SetCommandData(commandData);
				}

				public void SetRequiredTotalLightweightComponentUpgradedCondition(ICommandData commandData)
				{
						_totalLightweightComponentUpgradedConditionWidget.SetCommandData(commandData);
				}

				public void SetRequiredTotalPickupComponentUpgradedCondition(ICommandData commandData)
				{
						_totalPickupComponentUpgradedConditionWidget.SetCommandData(commandData);
				}

				#endregion
		}
}
