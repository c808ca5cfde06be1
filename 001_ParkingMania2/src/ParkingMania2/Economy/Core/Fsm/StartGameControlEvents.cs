namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Events;

    /// <summary>
    /// StartGameFromEditorControlEvent derives from this class, so checks against this type match
    /// both events.
    /// </summary>
    public class StartGameControlEvent : AbstractControlEvent
    {
    }

    /// <summary>
    /// Event when person already visited a visual region and initialized particular level multiple times, and presses 'start' from editor
    /// </summary>
    public class StartGameFromEditorControlEvent : StartGameControlEvent
    {
    }
}
