namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Presenter contract of ConfirmCategoryUpgradeDialogPresenter.
    /// </summary>
    public interface IConfirmCategoryUpgradeDialogPresenter : IEntityPresenter
    {
    }
}
