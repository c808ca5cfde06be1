/*
 * Gathers colors that can still be unlocked. For each vehicle from VehicleGeneratorForUpgrades it
 * takes the unlocked Skin categories, then their unlocked skins. It keeps those skins' colors that
 * are still locked and have an Index above zero.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Missions.Generation
{
    public class UpgradeColorGenerator : SourceGenerator<List<VehicleUpgradeColor>>
    {
        private VehicleGeneratorForUpgrades _vehicleGenerator;

        public UpgradeColorGenerator(VehicleGeneratorForUpgrades vehicleGenerator)
        {
            this._vehicleGenerator = vehicleGenerator;
        }

        protected override List<VehicleUpgradeColor> GenerateInner(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            var generateVehicle = _vehicleGenerator.Generate(info, vehicleKind);
            return
                generateVehicle.SelectMany(
                    vehicle =>
                    vehicle.UpgrageCategories.Where(u => u.UpgradeType == UpgradeType.Skin && !u.IsLocked))
                               .Where(skinCategory => skinCategory != null)
                               .SelectMany(skinCategory => skinCategory.Upgrades.Where(skin => !skin.IsLocked).Cast<VehicleSkin>())
                               .SelectMany(skin => skin.Colors)
                               .Where(color => color.IsLocked && color.Index > 0)
                               .ToList();
        }
    }
}
