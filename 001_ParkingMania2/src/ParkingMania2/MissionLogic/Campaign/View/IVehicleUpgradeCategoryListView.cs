/*
 * List of upgrades in one category. It holds the upgrade button views and the selected one, resets
 * its scroll, takes buy permission as an ICommandData, and has a random-use toggle whose text
 * follows an UpgradeType. Buy presses and toggle changes come back as events.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.MissionLogic.Campaign.Commands;
using System;
using System.Collections.Generic;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface IVehicleUpgradeCategoryListView : IView
    {
        event Action BuyButtonClicked;

        event Action<bool> UseRandomToggleValueChanged;

        void SetVehicleUpgradeViews(IEnumerable<IVehicleUpgradeButtonView> views);

        void SetSelectedVehicleUpgradeView(IVehicleUpgradeButtonView view);

        void ResetScroll();

        void SetCanBuy(ICommandData commandData);

        void SetIsUseRandom(bool isUseRandom);

        void SetUseRandomToggleTextUpgradeType(UpgradeType upgradeType);
    }
}
