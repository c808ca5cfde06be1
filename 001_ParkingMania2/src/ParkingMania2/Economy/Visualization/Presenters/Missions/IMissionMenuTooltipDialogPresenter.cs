namespace ParkingMania2.Economy.Visualization.Presenters.Missions
{
    /// <summary>
    /// Presenter contract of MissionMenuTooltipDialogPresenter.
    /// </summary>
    public interface IMissionMenuTooltipDialogPresenter : IEntityPresenter
    {
    }
}
