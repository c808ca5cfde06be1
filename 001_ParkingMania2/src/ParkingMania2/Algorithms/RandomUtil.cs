using System.Collections.Generic;

namespace ParkingMania2.Algorithms
{
    /// <summary>
    /// Weighted random choice: a key of the map is drawn with a chance proportional to its weight.
    /// </summary>
    public static class RandomUtil
    {
        private static readonly System.Random _random = new System.Random();

        public static T GetRandomItem<T>(this Dictionary<T, float> probabilityMap)
        {
            return GetRandomItem(probabilityMap, _random);
        }

        /// <summary>
        /// Keys with a weight of zero or less are never drawn. An empty map, or one without a
        /// positive weight, gives default(T).
        /// </summary>
        public static T GetRandomItem<T>(this Dictionary<T, float> probabilityMap, System.Random random)
        {
            var total = 0f;
            foreach (var pair in probabilityMap)
            {
                if (pair.Value > 0f)
                    total += pair.Value;
            }
            if (total <= 0f)
                return default(T);

            var left = (float)(random.NextDouble() * total);
            var last = default(T);
            foreach (var pair in probabilityMap)
            {
                if (pair.Value <= 0f)
                    continue;
                last = pair.Key;
                left -= pair.Value;
                if (left < 0f)
                    return pair.Key;
            }
            // Rounding can leave a tiny remainder; it belongs to the last weighted key.
            return last;
        }
    }
}
