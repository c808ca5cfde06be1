namespace ParkingMania2.Economy.Visualization.Presenters.Missions.MissionMenu
{
    /// <summary>
    /// Presenter contract of EarnMissionsMenuButtonPresenter.
    /// </summary>
    public interface IEarnMissionsMenuButtonPresenter : IEntityPresenter
    {
    }
}
