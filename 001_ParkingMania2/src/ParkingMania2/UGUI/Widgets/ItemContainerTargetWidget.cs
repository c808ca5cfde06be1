/*
 * A TargetWidget subtype that adds no members of its own.
 */
namespace ParkingMania2.UGUI.Widgets
{
    public class ItemContainerTargetWidget : TargetWidget
    {
    }
}
