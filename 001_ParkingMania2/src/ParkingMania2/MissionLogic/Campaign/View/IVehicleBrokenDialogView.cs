/*
 * Dialog for a broken vehicle. It exposes back, garage, repair, blocked-repair and restart
 * buttons, takes the repair sale info and repair card views, and receives repair permission as an
 * ICommandData together with a broken flag for the GUI.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface IVehicleBrokenDialogView : IAbstractDialogView
    {
        IViewButton BackButton { get; }

        IViewButton GarageButton { get; }

        IViewButton RepairButton { get; }

        IViewButton BlockRepairButton { get; }

        IViewButton RestartButton { get; }

        void SetVehicleSaleInfoRepairView(IVehicleSaleInfoRepairView view);

        void SetItemStorageRepairCardView(IVehicleBrokenItemStorageRepairCardView view);

        void SetCanRepair(ICommandData commandData);

        void SetIsBrokenForGui(bool isBrokenForGui);
    }
}
