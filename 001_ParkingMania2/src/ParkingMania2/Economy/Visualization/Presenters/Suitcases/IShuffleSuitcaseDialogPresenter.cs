namespace ParkingMania2.Economy.Visualization.Presenters.Suitcases
{
    /// <summary>
    /// Presenter contract of ShuffleSuitcaseDialogDialogPresenter.
    /// </summary>
    public interface IShuffleSuitcaseDialogPresenter : IEntityPresenter
    {
    }
}
