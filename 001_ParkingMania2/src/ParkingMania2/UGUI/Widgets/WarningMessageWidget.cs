namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Warnings: queued and shown like status messages, with the warning prefab, and kept on
    /// screen in every game state.
    /// </summary>
    public class WarningMessageWidget : MessageWidget
    {
    }
}
