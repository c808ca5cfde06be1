/*
 * Categories that game event queries can filter by; None is the default.
 */
namespace ParkingMania2.Events
{
    public enum GameEventType
    {
        None,

        Campaing,

        Player,

        Current,

        Freeride,

        Social,

        Control,

        StatusMessage
    }
}
