using ParkingMania2.Economy.Visualization.Presenters;

namespace ParkingMania2.Economy.Visualization
{
    /// <summary>
    /// Presenter contract of ItemPresenter.
    /// </summary>
    public interface IItemPresenter : IEntityPresenter
    {
    }
}
