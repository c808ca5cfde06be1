/*
 * HUD element that receives health points as an old value and a new value.
 */
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface IVehicleSaleInfoHudView : IView
    {
        void SetHealthPoints(int oldHealthPoints, int newHealthPoints);
    }
}
