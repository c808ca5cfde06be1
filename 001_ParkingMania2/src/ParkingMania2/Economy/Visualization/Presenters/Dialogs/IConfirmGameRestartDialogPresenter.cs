namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Presenter contract of ConfirmGameRestartDialogPresenter.
    /// </summary>
    public interface IConfirmGameRestartDialogPresenter : IEntityPresenter
    {
    }
}
