namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>
    /// Presenter contract of CampaignParkingPlaceMiniMapMarkerPresenter.
    /// </summary>
    public interface ICampaignParkingPlaceMiniMapMarkerPresenter : IEntityPresenter
    {
    }
}
