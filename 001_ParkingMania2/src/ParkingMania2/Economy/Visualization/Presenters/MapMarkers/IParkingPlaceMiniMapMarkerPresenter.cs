namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>
    /// Presenter contract of ParkingPlaceMiniMapMarkerPresenter.
    /// </summary>
    public interface IParkingPlaceMiniMapMarkerPresenter : IEntityPresenter
    {
    }
}
