using ParkingMania2.Economy.Visualization.Views.Windows;

namespace ParkingMania2.UGUI.Windows
{
    public class VisualCardsDebugWindow : AbstractViewContainerWindow<IVisualCardsDebugWindowView>
    {
        /// <summary>
        /// Empty, so enabling builds no view; DestroyWindowView still clears a set one.
        /// </summary>
        public override void CreateWindowView()
        { }
    }
}
