namespace ParkingMania2.Economy.Visualization.Presenters.Store
{
    /// <summary>
    /// Presenter contract of ItemsIAPPurchaseStorePresenter.
    /// </summary>
    public interface IItemsIAPPurchaseStorePresenter : IEntityPresenter
    {
    }
}
