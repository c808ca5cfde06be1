namespace ParkingMania2.Economy.Visualization.Presenters.Store
{
    /// <summary>
    /// Presenter contract of AbstractGamePurchaseStorePresenter.
    /// </summary>
    public interface IAbstractGamePurchaseStorePresenter : IEntityPresenter
    {
    }
}
