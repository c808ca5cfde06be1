namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Presenter contract of ConversionRulePresenter.
    /// </summary>
    public interface IConversionRulePresenter : IEntityPresenter
    {
    }
}
