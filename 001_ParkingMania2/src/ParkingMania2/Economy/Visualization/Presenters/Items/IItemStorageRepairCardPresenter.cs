namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
    /// <summary>
    /// Presenter contract of ItemStorageRepairCardPresenter.
    /// </summary>
    public interface IItemStorageRepairCardPresenter : IEntityPresenter
    {
    }
}
