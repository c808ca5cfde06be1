/*
 * Card rarity tiers, numbered zero to three in declared order.
 */
namespace ParkingMania2.Economy.Cards
{
    public enum CardKind
    {
        Common, Rare, Epic, Legendary
    }
}
