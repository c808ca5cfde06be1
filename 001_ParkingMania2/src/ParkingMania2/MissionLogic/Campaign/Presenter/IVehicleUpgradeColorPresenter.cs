using ParkingMania2.Economy.Visualization.Presenters;

namespace ParkingMania2.MissionLogic.Campaign.Presenter
{
    /// <summary>
    /// Presenter contract of VehicleUpgradeColorPresenter.
    /// </summary>
    public interface IVehicleUpgradeColorPresenter : IEntityPresenter
    {
    }
}
