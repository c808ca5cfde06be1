/*
 * Confirm dialog for upgrading a vehicle component category. Callers embed a card view and a
 * sale-info level bar view and set the component type and the lock and max-level flags. Whether
 * upgrading is allowed is given as command data. A trigger is set whose only value is Upgrade.
 * UpgradeFinished is the one event this dialog adds to the base confirm events.
 */
using System;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IConfirmCategoryUpgradeDialogView : IAbstractConfirmDialogView
	{
		event Action							UpgradeFinished;

		void									SetTrigger(ConfirmCategoryUpgradeDialogViewTrigger trigger);
		void									SetCardView(IAbstractCardView view);
		void									SetVehicleSaleInfoLevelBarView(IAbstractVehicleSaleInfoLevelBarView view);
		void									SetComponentType(VehicleComponentType componentType);
		void									SetCanUpgrade(ICommandData commandData);
		void									SetIsLocked(bool isLocked);
		void									SetIsMaxLevel(bool isMaxLevel);
	}
}
