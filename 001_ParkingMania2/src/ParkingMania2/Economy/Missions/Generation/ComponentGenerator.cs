/*
 * Lists upgradable components from the vehicles chosen by VehicleGeneratorForUpgrades. A component
 * is kept only if it still has cards to give and unlocks within DeltaUpgrade levels of its
 * vehicle's level. UpgradePotentialLevel chooses whether that is the potential level index or the
 * current one.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Missions.Generation
{
    public class ComponentGenerator : SourceGenerator<List<VehicleComponent>>
    {
        private VehicleGeneratorForUpgrades _vehicleGenerator;

        public ComponentGenerator(VehicleGeneratorForUpgrades vehicleGenerator)
        {
            this._vehicleGenerator = vehicleGenerator;
        }

        protected override List<VehicleComponent> GenerateInner(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            int delta = info.DeltaUpgrade;
            bool potential = info.UpgradePotentialLevel;
            var generateVehicle = _vehicleGenerator.Generate(info, vehicleKind);
            // Example: UnlockLevel 5 with level index 3 gives 2, which is kept for delta 2 and
            // dropped for delta 1. Components already unlocked give a negative difference.
            return generateVehicle.SelectMany(v => v.Components)
                                  .Where(c => c.Upgradable.CardsRemain > 0 && (c.UnlockLevel -
                                              (potential ? c.Vehicle.Upgradable.PotentialLevelIndex
                                                         : c.Vehicle.Upgradable.CurrentLevelIndex) <= delta)).ToList();
        }
    }
}
