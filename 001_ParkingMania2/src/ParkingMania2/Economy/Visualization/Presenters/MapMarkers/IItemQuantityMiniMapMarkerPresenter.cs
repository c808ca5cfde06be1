namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>
    /// Presenter contract of ItemQuantityMiniMapMarkerPresenter.
    /// </summary>
    public interface IItemQuantityMiniMapMarkerPresenter : IEntityPresenter
    {
    }
}
