namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Presenter contract of PlayerTopPanelPresenter.
    /// </summary>
    public interface IPlayerTopPanelPresenter : IEntityPresenter
    {
    }
}
