namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Presenter contract of VehicleUpgradeCategorySkinListPresenter.
    /// </summary>
    public interface IVehicleUpgradeCategorySkinListPresenter : IEntityPresenter
    {
    }
}
