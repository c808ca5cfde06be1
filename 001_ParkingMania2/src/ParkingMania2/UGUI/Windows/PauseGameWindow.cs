/*
 * View-container window whose view type is IPauseGameWindowView.
 */
using ParkingMania2.Economy.Visualization.Views.Windows;

namespace ParkingMania2.UGUI.Windows
{
    public class PauseGameWindow : AbstractViewContainerWindow<IPauseGameWindowView>
    {
    }
}
