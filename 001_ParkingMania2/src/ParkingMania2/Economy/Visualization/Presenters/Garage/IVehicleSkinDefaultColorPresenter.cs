namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
    /// <summary>
    /// Presenter contract of VehicleSkinDefaultColorPresenter.
    /// </summary>
    public interface IVehicleSkinDefaultColorPresenter : IEntityPresenter
    {
    }
}
