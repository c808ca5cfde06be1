namespace ParkingMania2.UGUI.Widgets.Control
{
    /// <summary>
    /// Base of the on-screen driving controls (wheel and throttle). A control takes input only
    /// while enabled: subclasses switch Interactable and BlocksRaycasts with it, and report their
    /// values through their own events.
    /// </summary>
    public abstract class AbstractControlWidget : BaseWidget
    {
    }
}
