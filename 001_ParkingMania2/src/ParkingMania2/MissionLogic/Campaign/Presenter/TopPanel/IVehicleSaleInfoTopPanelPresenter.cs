using ParkingMania2.Economy.Visualization.Presenters;

namespace ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel
{
    /// <summary>
    /// Presenter contract of VehicleSaleInfoTopPanelPresenter.
    /// </summary>
    public interface IVehicleSaleInfoTopPanelPresenter : IEntityPresenter
    {
    }
}
