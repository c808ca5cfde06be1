/*
 * Names the four store sections; Cards has value 0 and is the enum's default.
 */
namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public enum StoreViewState
    {
        Cards,
        Suitcase,
        Money,
        IAP
    }
}
