using ParkingMania2.Economy.Existing;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel
{
    /// <summary>
    /// Level bar of a vehicle entry in the cars window.
    /// </summary>
    public class VehicleSaleInfoLevelBarGarageMenuPresenter : AbstractVehicleSaleInfoLevelBarPresenter<VehicleSaleInfo, IVehicleSaleInfoLevelBarGarageMenuView>
    {
        public VehicleSaleInfoLevelBarGarageMenuPresenter(IVehicleSaleInfoLevelBarGarageMenuView view) : base(view)
        {
        }
    }
}
