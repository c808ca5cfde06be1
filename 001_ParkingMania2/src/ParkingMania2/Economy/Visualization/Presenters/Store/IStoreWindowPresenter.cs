namespace ParkingMania2.Economy.Visualization.Presenters.Store
{
    /// <summary>
    /// Presenter contract of StoreWindowPresenter.
    /// </summary>
    public interface IStoreWindowPresenter : IEntityPresenter
    {
    }
}
