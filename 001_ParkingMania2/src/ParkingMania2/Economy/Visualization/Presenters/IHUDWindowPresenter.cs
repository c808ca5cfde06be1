namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Presenter contract of HUDWindowPresenter.
    /// </summary>
    public interface IHUDWindowPresenter : IEntityPresenter
    {
    }
}
