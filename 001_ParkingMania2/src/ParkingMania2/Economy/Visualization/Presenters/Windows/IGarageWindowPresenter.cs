namespace ParkingMania2.Economy.Visualization.Presenters.Windows
{
    /// <summary>
    /// Presenter contract of GarageWindowPresenter.
    /// </summary>
    public interface IGarageWindowPresenter : IEntityPresenter
    {
    }
}
