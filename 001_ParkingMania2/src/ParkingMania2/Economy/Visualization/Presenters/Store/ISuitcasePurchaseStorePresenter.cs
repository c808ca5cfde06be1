namespace ParkingMania2.Economy.Visualization.Presenters.Store
{
    /// <summary>
    /// Presenter contract of SuitcasePurchaseStorePresenter.
    /// </summary>
    public interface ISuitcasePurchaseStorePresenter : IEntityPresenter
    {
    }
}
