/*
 * Config row for the upgrade category of a car: its level count, read as a number, and the cards,
 * cost and luxury formulas, kept as unparsed expression text.
 */
using FullSerializer;

namespace ParkingMania2.Economy.Config
{
    [fsObject]
    public struct UpgradeCategoryLevelInfo
    {
        public string car_id;
        public string levels_count;
        public string cards_expr;
        public string cost_expr;
        public string luxury_expr;
#pragma warning disable
        public string CarId { get { return this.car_id; } }

        public int LevelsCount
        {
            // This is parsed again on every read.
            get { return ParseHelper.ParseInt(this.levels_count); }
        }

        public string CardsExpression { get { return this.cards_expr; } }
        public string CostExpression { get { return this.cost_expr; } }
        public string LuxuryExpression { get { return this.luxury_expr; } }
#pragma warning restore
    }
}
