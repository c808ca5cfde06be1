/*
 * View-container window whose view type is IGarageWindowView.
 */
using ParkingMania2.Economy.Visualization.Views.Windows;

namespace ParkingMania2.UGUI.Windows
{
    public class GarageMenuWindow : AbstractViewContainerWindow<IGarageWindowView>
    {
    }
}
