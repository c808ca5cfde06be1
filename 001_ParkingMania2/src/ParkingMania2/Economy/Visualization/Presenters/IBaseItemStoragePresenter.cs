namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Presenter contract of BaseItemStoragePresenter.
    /// </summary>
    public interface IBaseItemStoragePresenter : IEntityPresenter
    {
    }
}
