namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Presenter contract of VehicleSaleInfoRepairPresenter.
    /// </summary>
    public interface IVehicleSaleInfoRepairPresenter : IEntityPresenter
    {
    }
}
