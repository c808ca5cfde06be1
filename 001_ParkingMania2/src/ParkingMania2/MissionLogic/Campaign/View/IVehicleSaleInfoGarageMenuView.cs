/*
 * One vehicle entry in the garage menu. It exposes a select button and receives the preview view,
 * car id, selection, lock and broken state, parameters, health, luxury bonus and level data.
 * Purchase availability arrives as an ICommandData, and the level bar arrives as its own view.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface IVehicleSaleInfoGarageMenuView : IView
    {
        IViewButton SelectButton { get; }

        void SetVehicleObjectPreviewView(IVehicleObjectPreviewView view);

        void SetCarId(string carId);

        void SetIsSelected(bool isSelected);

        void SetIsLocked(bool isLocked);

        void SetVehicleParams(VehicleParameters vehicleParams);

        /// <summary>
        /// Health comes both as a float through SetHealth and as whole points through
        /// SetHealthPoints.
        /// </summary>
        void SetHealth(float health);

        void SetHealthPoints(int healthPoints);

        void SetBonusForLuxury(long bonusForLuxury);

        void SetIsBroken(bool isBroken);

        /// <summary>
        /// Broken time is given as a total and a remaining amount, for example 60 and 15.
        /// </summary>
        void SetBrokenTotalTime(float time);

        void SetBrokenRemainTime(float time);

        void SetRemainCardsToNextLevel(int count);

        void SetRequiredCardToNextLevel(int count);

        void SetCollectedCardToNextLevel(int count);

        void SetCurrentLevel(int level);

        void SetMaxLevel(int level);

        void SetUpgradeNotificationActive(bool active, ulong count);

        void SetUpgradePossibleUpgradeActive(bool active, ulong count);

        void SetCanPurchaseCommandData(ICommandData commandData);

        void SetVehicleSaleInfoLevelBarView(IVehicleSaleInfoLevelBarGarageMenuView view);

        void SetIsShowed(bool isShowed);
    }
}
