namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>
    /// Presenter contract of AbstractItemQuanityMapMarkerPresenter.
    /// </summary>
    public interface IItemQuantityMapMarkerPresenter : IEntityPresenter
    {
    }
}
