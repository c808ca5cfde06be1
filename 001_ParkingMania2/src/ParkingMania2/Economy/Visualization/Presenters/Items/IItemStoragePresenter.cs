namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
    /// <summary>
    /// Presenter contract of ItemStoragePresenter.
    /// </summary>
    public interface IItemStoragePresenter : IEntityPresenter
    {
    }
}
