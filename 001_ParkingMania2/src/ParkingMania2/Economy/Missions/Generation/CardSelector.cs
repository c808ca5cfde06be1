/*
 * Picks one reward card for a suitcase and vehicle kind. A subclass turns its source generator's
 * candidate list into an item-to-weight map, and that map is cached per SuitcaseInfo and
 * VehicleKind. RandomUtil.GetRandomItem picks from the map, and the subclass wraps the pick in an
 * ICard.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Missions.Generation
{
    public abstract class CardSelector<T>
    {
        protected SourceGenerator<List<T>> _generator;

        protected abstract Dictionary<T, float> GenerateDictionary(SuitcaseInfo info, VehicleKind vehicleKind);
        protected abstract ICard CreateCard(SuitcaseInfo info, T data);
        /// <summary>
        /// Weight maps by suitcase, then by vehicle kind. They are kept until ClearCachle runs, and
        /// this cache is separate from the generator's own cache.
        /// </summary>
        private Dictionary<SuitcaseInfo, Dictionary<VehicleKind, Dictionary<T, float>>> _cache =
            new Dictionary<SuitcaseInfo, Dictionary<VehicleKind, Dictionary<T, float>>>();

        protected CardSelector(SourceGenerator<List<T>> generator)
        {
            _generator = generator;
        }

        public ICard Generate(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            Dictionary<T, float> probabilityMap = null;
            if (_cache.ContainsKey(info))
            {
                if (_cache[info].ContainsKey(vehicleKind))
                {
                    probabilityMap = _cache[info][vehicleKind];
                }
            }
            else
            {
                // The inner map is created here so that the store below always finds it.
                _cache[info] = new Dictionary<VehicleKind, Dictionary<T, float>>();
            }
            if (probabilityMap == null)
            {
                probabilityMap = GenerateDictionary(info, vehicleKind);
                _cache[info][vehicleKind] = probabilityMap;
            }
            var randomItem = Algorithms.RandomUtil.GetRandomItem(probabilityMap);
            // A null pick gives a null card without calling CreateCard.
            return randomItem == null ? null : CreateCard(info, randomItem);
        }

        public void ClearCachle()
        {
            _cache.Clear();
        }
    }
}
