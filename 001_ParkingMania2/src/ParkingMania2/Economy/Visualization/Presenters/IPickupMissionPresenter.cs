namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Presenter contract of PickupMissionPresenter.
    /// </summary>
    public interface IPickupMissionPresenter : IEntityPresenter
    {
    }
}
