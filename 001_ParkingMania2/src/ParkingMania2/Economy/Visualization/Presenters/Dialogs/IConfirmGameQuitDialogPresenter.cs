namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Presenter contract of ConfirmGameQuitDialogPresenter.
    /// </summary>
    public interface IConfirmGameQuitDialogPresenter : IEntityPresenter
    {
    }
}
