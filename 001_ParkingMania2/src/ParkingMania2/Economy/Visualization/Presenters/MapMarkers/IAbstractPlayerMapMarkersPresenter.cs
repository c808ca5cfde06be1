namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>
    /// Presenter contract of AbstractPlayerMapMarkersPresenter.
    /// </summary>
    public interface IAbstractPlayerMapMarkersPresenter : IEntityPresenter
    {
    }
}
