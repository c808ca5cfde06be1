/*
 * Scroll snap focus modes, interpolated (Lerp) or immediate; Lerp is the default value, 0.
 */
namespace ParkingMania2.UGUI.Extension
{
    public enum ScrollSnapFocusType
    {
        Lerp,
        Immediate
    }
}
