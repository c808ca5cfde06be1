namespace ParkingMania2.Economy.Visualization.Presenters.Missions.MissionMenu
{
    /// <summary>
    /// Presenter contract of AbstractMissionsMenuButtonPresenter.
    /// </summary>
    public interface IAbstractMissionsMenuButtonPresenter : IEntityPresenter
    {
    }
}
