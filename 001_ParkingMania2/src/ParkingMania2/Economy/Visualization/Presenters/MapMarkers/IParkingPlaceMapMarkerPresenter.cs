namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>
    /// Presenter contract of AbstractParkingPlaceMapMarkerPresenter.
    /// </summary>
    public interface IParkingPlaceMapMarkerPresenter : IEntityPresenter
    {
    }
}
