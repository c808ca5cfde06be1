/*
 * Base for the candidate-list generators. Generate memoises GenerateInner's result per
 * SuitcaseInfo and VehicleKind. Later calls with the same pair get the same instance back until
 * ClearCachle empties the cache, so garage changes show only after clearing.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Missions.Generation
{
    public abstract class SourceGenerator<T>
    {
        private Dictionary<SuitcaseInfo, Dictionary<VehicleKind, T>> _cache =
            new Dictionary<SuitcaseInfo, Dictionary<VehicleKind, T>>();

        protected abstract T GenerateInner(SuitcaseInfo info, VehicleKind vehicleKind);

        public T Generate(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            if (_cache.ContainsKey(info))
            {
                if (_cache[info].ContainsKey(vehicleKind))
                {
                    // Returns the cached object itself, so a caller that changes it changes what
                    // later callers receive.
                    return _cache[info][vehicleKind];
                }
            }
            else
            {
                _cache[info] = new Dictionary<VehicleKind, T>();
            }
            var newItem = GenerateInner(info, vehicleKind);
            _cache[info][vehicleKind] = newItem;
            return newItem;
        }

        public void ClearCachle()
        {
            _cache.Clear();
        }
    }
}
