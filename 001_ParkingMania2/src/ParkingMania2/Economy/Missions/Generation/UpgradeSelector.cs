/*
 * Weights each candidate visual upgrade by its own CardSelectProbability. The pick is wrapped in a
 * VisualUpgradeCard with a count of 1.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Missions.Generation
{
    public class UpgradeSelector : CardSelector<VehicleUpgrade>
    {
        public UpgradeSelector(SourceGenerator<List<VehicleUpgrade>> generator) : base(generator)
        {
        }

        protected override Dictionary<VehicleUpgrade, float> GenerateDictionary(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            // Each upgrade becomes a dictionary key, so a repeated entry in the source list makes
            // ToDictionary throw.
            var sources = _generator.Generate(info, vehicleKind).ToDictionary(v => v, v => v.CardSelectProbability);
            return sources;
        }

        protected override ICard CreateCard(SuitcaseInfo info, VehicleUpgrade upgrade)
        {
            return new VisualUpgradeCard(upgrade, 1);
        }
    }
}
