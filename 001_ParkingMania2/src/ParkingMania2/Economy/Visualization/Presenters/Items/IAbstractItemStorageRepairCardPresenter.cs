namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
    /// <summary>
    /// Presenter contract of AbstractItemStorageRepairCardPresenter.
    /// </summary>
    public interface IAbstractItemStorageRepairCardPresenter : IEntityPresenter
    {
    }
}
