using ParkingMania2.Economy.Existing;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel
{
    /// <summary>
    /// Level bar of a vehicle shown in dialogs and tooltips.
    /// </summary>
    public class VehicleSaleInfoLevelBarPresenter : AbstractVehicleSaleInfoLevelBarPresenter<VehicleSaleInfo, IVehicleSaleInfoLevelBarView>
    {
        public VehicleSaleInfoLevelBarPresenter(IVehicleSaleInfoLevelBarView view) : base(view)
        {
        }
    }
}
