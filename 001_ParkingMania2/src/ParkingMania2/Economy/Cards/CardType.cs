/*
 * What a card grants, numbered from zero in declared order.
 */
namespace ParkingMania2.Economy.Cards
{
    public enum CardType
    {
        Vehicle, VehicleUpgrade, Teleport, Money, Repair, Crystal, VisualUpgrade
    }
}
