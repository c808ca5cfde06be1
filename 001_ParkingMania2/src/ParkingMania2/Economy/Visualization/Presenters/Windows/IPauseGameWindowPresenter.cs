namespace ParkingMania2.Economy.Visualization.Presenters.Windows
{
    /// <summary>
    /// Presenter contract of PauseGameWindowPresenter.
    /// </summary>
    public interface IPauseGameWindowPresenter : IEntityPresenter
    {
    }
}
