namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>
    /// Presenter contract of AbstractMissionPackMapMarkerPresenter.
    /// </summary>
    public interface IAbstractMissionPackMapMarkerPresenter : IEntityPresenter
    {
    }
}
