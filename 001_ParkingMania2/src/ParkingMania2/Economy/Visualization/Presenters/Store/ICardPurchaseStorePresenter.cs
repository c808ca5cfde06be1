namespace ParkingMania2.Economy.Visualization.Presenters.Store
{
    /// <summary>
    /// Presenter contract of CardPurchaseStorePresenter.
    /// </summary>
    public interface ICardPurchaseStorePresenter : IEntityPresenter
    {
    }
}
