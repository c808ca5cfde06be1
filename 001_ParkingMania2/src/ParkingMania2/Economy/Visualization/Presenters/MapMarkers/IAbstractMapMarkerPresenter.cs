namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>
    /// Presenter contract of AbstractMapMarkerPresenter.
    /// </summary>
    public interface IAbstractMapMarkerPresenter : IEntityPresenter
    {
    }
}
