namespace ParkingMania2.Economy.Visualization.Presenters.Windows
{
    /// <summary>
    /// Presenter contract of VisualCardsDebugWindowPresenter.
    /// </summary>
    public interface IVisualCardsDebugWindowPresenter : IEntityPresenter
    {
    }
}
