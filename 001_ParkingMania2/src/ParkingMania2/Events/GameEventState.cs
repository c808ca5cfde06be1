/*
 * States that a game event reports through StateChanged; None is the default.
 */
namespace ParkingMania2.Events
{
    public enum GameEventState
    {
        None,

        New,

        Viewed,

        Accepted,

        Rejected,

        Canceled
    }
}
