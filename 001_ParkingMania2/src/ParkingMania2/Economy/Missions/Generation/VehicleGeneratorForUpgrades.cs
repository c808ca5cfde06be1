/*
 * Uses the same luxury-window selection as VehicleGenerator, with DeltaVehicleUpgrades as the
 * window and no CardsRemain filter. Vehicles with no cards left still count toward positions and
 * are returned. The upgrade, component and color generators build on this list.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Missions.Generation
{
    public class VehicleGeneratorForUpgrades : SourceGenerator<List<VehicleSaleInfo>>
    {
        protected override List<VehicleSaleInfo> GenerateInner(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            var groups = PlayerManager.Instance.Player.Garage.VehiclesSaleInfos
                                      .Where(
                                          v => (v.VehicleKind & vehicleKind) != VehicleKind.None)
                                      .OrderBy(v => v.StoreVehicleParams.Luxury)
                                      .GroupBy(vs => vs.VehicleKind);
            var result = new List<VehicleSaleInfo>();
            int deltaLevelVehicle = info.DeltaVehicleUpgrades;
            foreach (var @group in groups)
            {
                int minLuxury = -1;
                int luxury = 0;
                foreach (var vehicle in @group)
                {
                    // A purchased vehicle moves the window's base to its own position, so each
                    // later owned vehicle opens a new window. Example: delta 0 with owned vehicles
                    // at positions 0 and 3 keeps only those two.
                    if (vehicle.IsPurchased)
                    {
                        minLuxury = luxury;
                    }
                    if (luxury - minLuxury <= deltaLevelVehicle)
                    {
                        result.Add(vehicle);
                    }
                    luxury += 1;
                }
            }
            return result;
        }
    }
}
