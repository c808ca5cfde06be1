/*
 * Upgrade menu for a vehicle. It receives component buttons, marks and shows a selected one,
 * resets its scroll, and switches its state through VehicleSaleInfoUpgradeMenuViewState. The
 * selected component's card counts and its current and max level are set one value at a time.
 * Upgrade permission arrives as an ICommandData, and the upgrade button can be toggled active.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.MissionLogic.Campaign.Commands;
using System.Collections.Generic;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface IVehicleSaleInfoUpgradeMenuView : IView
    {
        IViewButton UpgradeSelectedComponentButton { get; }

        void SetSelectedVehicleComponentMenuButtonView(IVehicleComponentMenuButtonView view);

        void ResetUpgradeMenuScroll();

        void SetViewState(VehicleSaleInfoUpgradeMenuViewState state);

        void SetVehicleComponentMenuButtonViews(IEnumerable<IVehicleComponentMenuButtonView> views);

        void SetCanUpgradeSelectedComponentCommandData(ICommandData commandData);

        /// <summary>
        /// Remaining, required and collected card counts are passed as separate ints.
        /// </summary>
        void SetSelectedComponentRemainCardsToNextLevel(int count);

        void SetSelectedComponentRequiredCardToNextLevel(int count);

        void SetSelectedComponentCollectedCardToNextLevel(int count);

        void SetSelectedComponentCurrentLevel(int level);

        void SetSelectedComponentMaxLevel(int level);

        void ShowVehicleComponentMenuButtonView(IVehicleComponentMenuButtonView view);

        void SetUpgradeSelectedComponentButtonActive(bool active);
    }
}
