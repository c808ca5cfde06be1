namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
    /// <summary>
    /// Presenter contract of VehicleBrokenItemStorageRepairCardPresenter.
    /// </summary>
    public interface IVehicleBrokenItemStorageRepairCardPresenter : IEntityPresenter
    {
    }
}
