/*
 * Weights vehicles by CardSelectProbability and skips those with no cards remaining. The chosen
 * vehicle becomes a VehicleCard whose count is the smaller of its cards remaining and the
 * suitcase's VehicleCardCount.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Missions.Generation
{
    public class VehicleSelector : CardSelector<VehicleSaleInfo>
    {
        public VehicleSelector(SourceGenerator<List<VehicleSaleInfo>> generator) : base(generator)
        {
        }

        protected override Dictionary<VehicleSaleInfo, float> GenerateDictionary(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            var sources = _generator.Generate(info, vehicleKind);
            var result =
                sources.Where(v => v.Upgradable.CardsRemain > 0)
                       .ToDictionary(v => v, v => v.CardSelectProbability);
            return result;
        }

        protected override ICard CreateCard(SuitcaseInfo info, VehicleSaleInfo vehicle)
        {
            // Example: 2 cards remaining and VehicleCardCount 5 give a card of 2.
            return new VehicleCard(vehicle, (int) System.Math.Min(vehicle.Upgradable.CardsRemain, info.VehicleCardCount));
        }
    }
}
