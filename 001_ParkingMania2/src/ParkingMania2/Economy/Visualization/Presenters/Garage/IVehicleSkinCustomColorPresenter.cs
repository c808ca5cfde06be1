namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
    /// <summary>
    /// Presenter contract of VehicleSkinCustomColorPresenter.
    /// </summary>
    public interface IVehicleSkinCustomColorPresenter : IEntityPresenter
    {
    }
}
