/*
 * Widget that can be mirrored horizontally and vertically through two settable flags.
 */
namespace ParkingMania2.UGUI.Widgets
{
    public interface IFlipableWidget
    {
        bool FlipHorizontal { get; set; }

        bool FlipVertical { get; set; }
    }
}
