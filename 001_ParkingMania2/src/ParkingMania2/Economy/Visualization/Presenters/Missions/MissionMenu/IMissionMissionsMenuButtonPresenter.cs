namespace ParkingMania2.Economy.Visualization.Presenters.Missions.MissionMenu
{
    /// <summary>
    /// Presenter contract of MissionMissionsMenuButtonPresenter.
    /// </summary>
    public interface IMissionMissionsMenuButtonPresenter : IEntityPresenter
    {
    }
}
