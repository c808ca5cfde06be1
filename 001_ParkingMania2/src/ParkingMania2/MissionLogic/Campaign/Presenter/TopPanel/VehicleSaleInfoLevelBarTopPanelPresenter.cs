using ParkingMania2.Economy.Existing;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel
{
    /// <summary>
    /// Level bar of the selected vehicle in the top panel.
    /// </summary>
    public class VehicleSaleInfoLevelBarTopPanelPresenter : AbstractVehicleSaleInfoLevelBarPresenter<VehicleSaleInfo, IVehicleSaleInfoLevelBarTopPanelView>
    {
        public VehicleSaleInfoLevelBarTopPanelPresenter(IVehicleSaleInfoLevelBarTopPanelView view) : base(view)
        {
        }
    }
}
