/*
 * One row of car level config, kept as the raw strings it was read as. Each property parses its
 * string again on every read, into a number, an enum or a list, and nothing is cached.
 * CreateConversionRule turns the row's cost into a price.
 */
using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Config
{
    [fsObject]
    public struct CarLevelInfo
    {
        public string car_id;
        public string level;
        public string cards;
        public string upgrades;
        public string components;
        public string star_count;
        public string cost;
        public string luxury;
#pragma warning disable
        public string CarId { get { return this.car_id; } }
        public int Level { get { return this.level.ParseInt(); } }
        public int Cards { get { return cards.ParseInt(); } }
        public long Cost { get { return cost.ParseLong(); } }
        public int StarCount { get { return star_count.ParseInt(); } }
        public long Luxury { get { return luxury.ParseLong(); } }
        /// <summary>
        /// upgrades and components each hold a list of ids, which is split first and then mapped to
        /// enum values.
        /// </summary>
        public List<UpgradeType> UpgradeTypes { get { return this.upgrades.ParseIdList().ParseEnumValueList<UpgradeType>(); } }
        public List<VehicleComponentType> ComponentTypes { get { return ParseHelper.ParseIdList(this.components).ParseEnumValueList<VehicleComponentType>(); } }
#pragma warning restore
        #region Public methods

        public ConversionRule CreateConversionRule()
        {
            // The price is one Money entry of Cost; cards, stars and luxury play no part in it.
            List<ItemQuantity> sold = new List<ItemQuantity>();
            sold.Add(new ItemQuantity(ItemType.Money, this.Cost));
            return new ConversionRule(sold);
        }

        #endregion
    }
}
