// Stand-in for SRDebugger: screen corners for the debug trigger (named by IDebugTriggerService).
namespace SRDebugger
{
    public enum PinAlignment
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
