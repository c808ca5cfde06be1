namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
    /// <summary>
    /// Presenter contract of MissionInfoAwardItemPresenter.
    /// </summary>
    public interface IMissionInfoAwardItemPresenter : IEntityPresenter
    {
    }
}
