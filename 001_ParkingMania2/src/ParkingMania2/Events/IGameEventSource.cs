namespace ParkingMania2.Events
{
    /// <summary>
    /// An object that raises game events into the game event system.
    /// </summary>
    public interface IGameEventSource
    {
    }
}
