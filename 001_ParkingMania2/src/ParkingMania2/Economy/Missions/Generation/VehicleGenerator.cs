/*
 * Lists vehicles that still have cards remaining and share a flag with the requested kind. Within
 * each kind it keeps only vehicles at most DeltaVehicle positions past the latest purchased
 * vehicle seen so far in luxury order.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Missions.Generation
{
    public class VehicleGenerator : SourceGenerator<List<VehicleSaleInfo>>
    {
        protected override List<VehicleSaleInfo> GenerateInner(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            var groups = PlayerManager.Instance.Player.Garage.VehiclesSaleInfos
                                      .Where(
                                          v =>
                                          v.Upgradable.CardsRemain > 0 &&
                                          (v.VehicleKind & vehicleKind) != VehicleKind.None)
                                      .OrderBy(v => v.StoreVehicleParams.Luxury)
                                      .GroupBy(vs => vs.VehicleKind);
            var result = new List<VehicleSaleInfo>();
            int deltaLevelVehicle = info.DeltaVehicle;
            // Each group holds one exact VehicleKind value, ordered by Luxury. Positions count
            // only vehicles that passed the filter.
            foreach (var @group in groups)
            {
                // Stays -1 until a purchased vehicle is seen, so only the first DeltaVehicle
                // positions qualify before it. Example with delta 1 and the order unowned, owned,
                // unowned, unowned: positions 0, 1 and 2 are kept and 3 is dropped.
                int minLuxury = -1;
                int luxury = 0;
                foreach (var vehicle in @group)
                {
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
