namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Presenter contract of ConfirmGoToGarageUpgradesDialogPresenter.
    /// </summary>
    public interface IConfirmGoToGarageUpgradesDialogPresenter : IEntityPresenter
    {
    }
}
