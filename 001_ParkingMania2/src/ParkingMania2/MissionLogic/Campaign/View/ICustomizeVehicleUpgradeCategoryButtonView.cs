/*
 * Button for one upgrade category in the customize menu. It takes the car and enabled upgrade ids,
 * the UpgradeType, a count of new children, random use, a lock flag, and the required and current
 * vehicle levels. Clicks arrive through SelectButtonClicked or SelectButton.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;
using System;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface ICustomizeVehicleUpgradeCategoryButtonView : IView
    {
        event Action SelectButtonClicked;

        IViewButton SelectButton { get; }

        void SetCarId(string carId);

        void SetEnabledUpgradeId(string upgradeId);

        void SetUpgradeType(UpgradeType upgradeType);

        void SetNewChildCount(ulong count);

        void SetIsUseRandom(bool isUseRandom);

        void SetLocked(bool isLocked);

        void SetRequiredVehicleLevel(int level);

        void SetCurrentVehicleLevel(int level);
    }
}
