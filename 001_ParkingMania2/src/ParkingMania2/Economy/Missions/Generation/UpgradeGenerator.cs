/*
 * Lists locked visual upgrades with Level above zero, taken from vehicles supplied by
 * VehicleGeneratorForUpgrades. Only categories that unlock within DeltaVisualUpgrade levels of
 * their vehicle's level index count. VisualUpgradePotentialLevel chooses whether that index is the
 * potential one or the current one.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Missions.Generation
{
    public class UpgradeGenerator : SourceGenerator<List<VehicleUpgrade>>
    {
        private VehicleGeneratorForUpgrades _vehicleGenerator;

        public UpgradeGenerator(VehicleGeneratorForUpgrades vehicleGenerator)
        {
            this._vehicleGenerator = vehicleGenerator;
        }

        protected override List<VehicleUpgrade> GenerateInner(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            int delta = info.DeltaVisualUpgrade;
            bool potential = info.VisualUpgradePotentialLevel;
            var generateVehicle = _vehicleGenerator.Generate(info, vehicleKind);
            return
                generateVehicle.SelectMany(v => v.UpgrageCategories)
                               .Where(
                                   c =>
                                   c.UnlockLevel - (potential ? c.Vehicle.Upgradable.PotentialLevelIndex
                                                              : c.Vehicle.Upgradable.CurrentLevelIndex) <= delta)
                               .SelectMany(c => c.Upgrades.Where(u => u.IsLocked && u.Level > 0))
                               .ToList();
        }
    }
}
