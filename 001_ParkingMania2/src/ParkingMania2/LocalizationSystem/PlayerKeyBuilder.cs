using ParkingMania2.Economy.Items;

namespace ParkingMania2.LocalizationSystem
{
    /// <summary>
    /// Keys for player texts: item names and the message shown after parking.
    /// </summary>
    public static class PlayerKeyBuilder
    {
        /// <summary>
        /// How well the vehicle stands in its place; Perfect and Good earn a bonus, Normal none.
        /// </summary>
        public enum ParkedQuality
        {
            Normal,
            Good,
            Perfect
        }

        public static string BuildItemNameKey(ItemType itemType)
        {
            return $"&items.{itemType}.name&";
        }

        public static string ParkedAwardMessageKey(ParkedQuality quality)
        {
            return $"&messages.parked_{quality}&";
        }
    }
}
