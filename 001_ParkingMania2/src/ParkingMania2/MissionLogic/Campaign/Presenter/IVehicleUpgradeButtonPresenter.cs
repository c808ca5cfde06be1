using ParkingMania2.Economy.Visualization.Presenters;

namespace ParkingMania2.MissionLogic.Campaign.Presenter
{
    /// <summary>
    /// Presenter contract of VehicleUpgradeButtonPresenter.
    /// </summary>
    public interface IVehicleUpgradeButtonPresenter : IEntityPresenter
    {
    }
}
