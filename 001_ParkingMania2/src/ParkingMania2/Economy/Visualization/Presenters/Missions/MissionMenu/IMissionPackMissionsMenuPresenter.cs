namespace ParkingMania2.Economy.Visualization.Presenters.Missions.MissionMenu
{
    /// <summary>
    /// Presenter contract of MissionPackMissionsMenuPresenter.
    /// </summary>
    public interface IMissionPackMissionsMenuPresenter : IEntityPresenter
    {
    }
}
