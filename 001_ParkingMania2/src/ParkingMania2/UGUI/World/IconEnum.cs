/*
 * World icon kinds; None is 0, and each value follows declaration order, so inserting a member
 * shifts every later value.
 */
namespace ParkingMania2.UGUI.World
{
    public enum IconEnum
    {
        None,
        Repair,
        Lock,
        Fuel,
        Up,
        Down,
        Taxi,
        Campaign,
        Pickup,
        PARKHERE,
        ORANGE_ARROW_DOWN,
        AddCargo,
        RemoveCargo
    }
}
