/*
 * View-container window for the in-game HUD that also exposes the HUD's control widget.
 */
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.UGUI.Widgets.Control;
using UnityEngine;

namespace ParkingMania2.UGUI.Windows
{
    public class HUDGameWindow : AbstractViewContainerWindow<IHUDWindowView>
    {
        public HUDControlWidget Control
        {
            get
            {
                // Returns null whenever the current view is not a HUDWindowView, including before
                // a view exists.
                return _windowView as HUDWindowView != null ? (_windowView as HUDWindowView).Control : null;
            }
        }
    }
}
