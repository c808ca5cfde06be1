namespace ParkingMania2.Events
{
    /// <summary>
    /// A game event that commands the screen state machines (a user or UI action) rather than
    /// reporting something that happened in the game.
    /// </summary>
    public interface IControlEvent : IGameEvent
    {
    }
}
