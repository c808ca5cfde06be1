namespace ParkingMania2.Economy.Visualization.Presenters.Store
{
    /// <summary>
    /// Presenter contract of MoneyPurchaseStorePresenter.
    /// </summary>
    public interface IMoneyPurchaseStorePresenter : IEntityPresenter
    {
    }
}
