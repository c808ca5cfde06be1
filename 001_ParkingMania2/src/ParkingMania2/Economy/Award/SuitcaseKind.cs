/*
 * Lists the ways a suitcase can be offered, numbered by declared order.
 */
namespace ParkingMania2.Economy.Award
{
    public enum SuitcaseKind
    {
        Shuffle,
        WheelOfFortune,
        Store,
        SpecialPacket
    }
}
