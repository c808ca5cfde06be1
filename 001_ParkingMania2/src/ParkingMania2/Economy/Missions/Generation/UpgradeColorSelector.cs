/*
 * Weights each candidate color by the CardSelectProbability of its skin, so every color of one
 * skin gets the same weight. The chosen color is wrapped in a SkinColorCard with a count of 1.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Missions.Generation
{
    public class UpgradeColorSelector : CardSelector<VehicleUpgradeColor>
    {
        public UpgradeColorSelector(SourceGenerator<List<VehicleUpgradeColor>> generator) : base(generator)
        {
        }

        protected override Dictionary<VehicleUpgradeColor, float> GenerateDictionary(SuitcaseInfo info,
                                                                                     VehicleKind vehicleKind)
        {
            // Example: a skin with weight 2 and two eligible colors adds 4 to the map in total.
            var sources = _generator.Generate(info, vehicleKind).ToDictionary(v => v, v => v.VehicleSkin.CardSelectProbability);
            return sources;
        }

        protected override ICard CreateCard(SuitcaseInfo info, VehicleUpgradeColor color)
        {
            return new SkinColorCard(color, 1);
        }
    }
}
