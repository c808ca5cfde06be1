/*
 * Item categories, with None first so it is the default.
 */
namespace ParkingMania2.Economy.Items
{
    public enum ItemKind
    {
        None,
        Currency,
        Human,
        Food,
        Fuel,
        Player,
        Goods,
        Luxury,
        Dress,
        Card
    }
}
