namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
    /// <summary>
    /// Presenter contract of ItemQuantityWorldObjectPresenter.
    /// </summary>
    public interface IItemQuantityWorldObjectPresenter : IEntityPresenter
    {
    }
}
