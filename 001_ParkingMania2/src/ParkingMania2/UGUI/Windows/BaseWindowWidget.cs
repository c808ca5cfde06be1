/*
 * Widget-container window that hosts any BaseWidget prefab.
 */
using ParkingMania2.UGUI.Widgets;

namespace ParkingMania2.UGUI.Windows
{
    public class BaseWindowWidget : AbstractWidgetContainerWindow<BaseWidget>
    {
    }
}
