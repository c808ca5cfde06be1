namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Presenter contract of SpeedUpRepairDialogRepairPresenter.
    /// </summary>
    public interface ISpeedUpRepairDialogRepairPresenter : IEntityPresenter
    {
    }
}
