namespace ParkingMania2.Economy.Visualization.Presenters.Windows
{
    /// <summary>
    /// Presenter contract of AbstractWindowPresenter.
    /// </summary>
    public interface IAbstractWindowPresenter : IEntityPresenter
    {
    }
}
