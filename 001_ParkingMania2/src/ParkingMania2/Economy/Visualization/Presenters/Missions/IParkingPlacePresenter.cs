namespace ParkingMania2.Economy.Visualization.Presenters.Missions
{
    /// <summary>
    /// Presenter contract of ParkingPlacePresenter.
    /// </summary>
    public interface IParkingPlacePresenter : IEntityPresenter
    {
    }
}
