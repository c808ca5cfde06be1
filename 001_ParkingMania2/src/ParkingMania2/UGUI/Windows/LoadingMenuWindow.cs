/*
 * View-container window whose view type is ILoadingWindowView.
 */
using ParkingMania2.Economy.Visualization.Views.Windows;

namespace ParkingMania2.UGUI.Windows
{
    public class LoadingMenuWindow : AbstractViewContainerWindow<ILoadingWindowView>
    {

    }
}
