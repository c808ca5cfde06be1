/*
 * Customize menu for a vehicle. It receives category buttons and upgrade and skin category lists,
 * marks and shows a given button, resets its scroll, and switches through CustomizeMenuViewState
 * between choosing an upgrade type and enabling an upgrade.
 */
using ParkingMania2.Economy.Visualization.Views;
using System.Collections.Generic;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface IVehicleSaleInfoCustomizeMenuView : IView
    {
        void SetSelectedCustomizeVehicleUpgradeCategoryButtonView(ICustomizeVehicleUpgradeCategoryButtonView view);

        void ResetUpgradeMenuScroll();

        void ShowCustomizeVehicleUpgradeCategoryButtonView(ICustomizeVehicleUpgradeCategoryButtonView view);

        void SetViewState(CustomizeMenuViewState state);

        void SetCustomizeVehicleUpgradeCategoryButtonViews(IEnumerable<ICustomizeVehicleUpgradeCategoryButtonView> views);

        void SetVehicleUpgradeCategoryListViews(IEnumerable<IVehicleUpgradeCategoryListView> views);

        void SetVehicleUpgradeCategorySkinListViews(IEnumerable<IVehicleUpgradeCategorySkinListView> views);
    }
}
