/*
 * Button for one upgrade in a category list. It takes the car and upgrade ids, the UpgradeType, a
 * color index and upgrade parameters, the enabled, locked, shown and inactive flags, the required
 * level, collected and required cards, a notification and random use. Presses arrive through
 * EnableButtonClicked or EnableButton.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;
using System;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface IVehicleUpgradeButtonView : IView
    {
        event Action EnableButtonClicked;

        IViewButton EnableButton { get; }

        void SetCarId(string carId);

        void SetUpgradeId(string upgradeId);

        void SetUpgradeType(UpgradeType upgradeType);

        void SetColorIndex(int colorIndex);

        void SetUpgradeParams(VehicleParameters upgradeParams);

        void SetEnabled(bool isEnabled);

        void SetLocked(bool isLocked);

        void SetIsShowed(bool isShowed);

        void SetRequiredLevel(int level);

        void SetCollectedCards(int count);

        void SetRequiredCards(int count);

        void SetNotificationActive(bool active, ulong count);

        void SetIsUseRandom(bool isUseRandom);

        void SetIsInactive(bool inactive);
    }
}
