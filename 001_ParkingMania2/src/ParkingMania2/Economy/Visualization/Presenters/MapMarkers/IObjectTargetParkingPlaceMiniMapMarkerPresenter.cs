namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>
    /// Presenter contract of ObjectTargetParkingPlaceMiniMapMarkerPresenter.
    /// </summary>
    public interface IObjectTargetParkingPlaceMiniMapMarkerPresenter : IEntityPresenter
    {
    }
}
