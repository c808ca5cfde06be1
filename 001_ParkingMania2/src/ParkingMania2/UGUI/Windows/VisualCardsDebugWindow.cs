/*
 * View-container window whose view type is IVisualCardsDebugWindowView. Its only override defers
 * to base.
 */
using ParkingMania2.Economy.Visualization.Views.Windows;

namespace ParkingMania2.UGUI.Windows
{
    public class VisualCardsDebugWindow : AbstractViewContainerWindow<IVisualCardsDebugWindowView>
    {
        public override void CreateWindowView()
        { base.CreateWindowView(); }
    }
}
