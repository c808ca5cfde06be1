/*
 * Declares the garage window: five notification buttons, setters that attach sub-views for the
 * vehicle, its sale info, upgrade and customize menus and awards, and setters that report whether
 * start, repair, customize and upgrade are allowed. Window behaviour and Android back-button
 * handling come from the two base interfaces.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Awards;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public interface IGarageWindowView : IAbstractWindowView, IAndroidBackButtonProcessView
    {
        IViewNotificationButton StoreButton { get; }

        IViewNotificationButton CarsButton { get; }

        IViewNotificationButton UpgradeButton { get; }

        IViewNotificationButton CustomizeButton { get; }

        IViewNotificationButton StartButton { get; }

        void SetViewState(GarageViewState state);

        void SetVehicleObjectGarageView(IVehicleObjectGarageView view);

        void SetVehicleSaleInfoGarageView(IVehicleSaleInfoGarageView view);

        void SetVehicleSaleInfoUpgradeMenuViews(IVehicleSaleInfoUpgradeMenuView view);

        void SetVehicleSaleInfoCustomizeMenuViews(IVehicleSaleInfoCustomizeMenuView view);

        void SetAwardViews(IEnumerable<IAbstractAwardVisualizerView> views);

        /// <summary>
        /// Each SetCan method receives an ICommandData, whose CommandStatus and IsOk() the view can
        /// read to enable or explain the matching action.
        /// </summary>
        void SetCanStart(ICommandData commandData);

        void SetCanRepair(ICommandData commandData);

        void SetCanCustomize(ICommandData commandData);

        void SetCanUpgrade(ICommandData commandData);

        /// <summary>
        /// Notification setters pair a visibility flag with a ulong count, so a count is never
        /// negative.
        /// </summary>
        void SetStoreNotificationActive(bool active, ulong count);

        void SetCarNotificationActive(bool active, ulong count);

        void SetUpgradeNotificationActive(bool active, ulong count);

        void SetUpgradePossibleUpgradeActive(bool active, ulong count);

        void SetCustomizeNotificationActive(bool active, ulong count);

        void SetStartNotificationActive(bool active, ulong count);
    }
}
