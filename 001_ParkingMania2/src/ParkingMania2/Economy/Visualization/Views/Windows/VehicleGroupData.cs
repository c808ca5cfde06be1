/*
 * Bundles the garage menu views of one VehicleKind with its unlocked and total counts, such as 3
 * of 8. As a struct it is copied on assignment.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.MissionLogic.Campaign.View;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public struct VehicleGroupData
    {
        public VehicleKind VehicleKind;

        public int UnlockedCount;

        public int TotalCount;

        public IEnumerable<IVehicleSaleInfoGarageMenuView> VehicleSaleInfoGarageMenuViews;
    }
}
