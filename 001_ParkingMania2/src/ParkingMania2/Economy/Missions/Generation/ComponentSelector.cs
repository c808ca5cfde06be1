/*
 * Weights each candidate component by its own CardSelectProbability. It makes a VehicleUpgradeCard
 * whose count is capped by the cards the component still has remaining.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Missions.Generation
{
    public class ComponentSelector : CardSelector<VehicleComponent>
    {
        public ComponentSelector(SourceGenerator<List<VehicleComponent>> generator) : base(generator)
        {
        }

        protected override Dictionary<VehicleComponent, float> GenerateDictionary(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            // ToDictionary throws on a repeated component, so the source list must hold each one
            // once.
            var sources = _generator.Generate(info, vehicleKind).ToDictionary(v => v, v => v.CardSelectProbability);
            return sources;
        }

        protected override ICard CreateCard(SuitcaseInfo info, VehicleComponent upgrade)
        {
            // Example: 3 cards remaining and UpgradeCardCount 5 give a card of 3.
            return new VehicleUpgradeCard(upgrade, (int) System.Math.Min(upgrade.Upgradable.CardsRemain, info.UpgradeCardCount));
        }
    }
}
