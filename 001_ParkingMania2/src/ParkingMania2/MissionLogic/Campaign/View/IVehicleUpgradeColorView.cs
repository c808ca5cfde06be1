/*
 * View that receives a sequence of vehicle skin color views.
 */
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Garage;
using System.Collections.Generic;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface IVehicleUpgradeColorView : IView
    {
        void SetVehicleSkinColorViews(IEnumerable<IAbstractVehicleSkinColorView> views);
    }
}
