namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>
    /// Presenter contract of MissionPackWorldMapMarkerPresenter.
    /// </summary>
    public interface IMissionPackWorldMapMarkerPresenter : IEntityPresenter
    {
    }
}
