namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Presenter contract of TaxiMissionPresenter.
    /// </summary>
    public interface ITaxiMissionPresenter : IEntityPresenter
    {
    }
}
