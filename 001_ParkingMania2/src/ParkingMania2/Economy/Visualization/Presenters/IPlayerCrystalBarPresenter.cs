namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Presenter contract of PlayerCrystalBarPresenter.
    /// </summary>
    public interface IPlayerCrystalBarPresenter : IEntityPresenter
    {
    }
}
