namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
    /// <summary>
    /// Presenter contract of AbstractVehicleObjectPresenter.
    /// </summary>
    public interface IAbstractVehicleObjectPresenter : IEntityPresenter
    {
    }
}
