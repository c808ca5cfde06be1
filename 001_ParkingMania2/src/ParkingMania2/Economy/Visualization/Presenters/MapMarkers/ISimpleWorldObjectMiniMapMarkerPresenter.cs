namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>
    /// Presenter contract of SimpleWorldObjectMiniMapMarkerPresenter.
    /// </summary>
    public interface ISimpleWorldObjectMiniMapMarkerPresenter : IEntityPresenter
    {
    }
}
