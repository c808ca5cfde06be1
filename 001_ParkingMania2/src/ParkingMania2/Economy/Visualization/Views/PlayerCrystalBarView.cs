/*
 * Shows the player's crystal balance in a bar built on a quantity widget, driven by a
 * PlayerCrystalBarPresenter bound to this view.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.UGUI.Widgets;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// Balance bar of the player's crystals.
    /// </summary>
    public class PlayerCrystalBarView : AbstractPlayerItemBarView<QuantityParameterWidget>, IPlayerCrystalBarView
    {
        protected override IEntityPresenter CreatePresenter()
        {
            return new PlayerCrystalBarPresenter(this);
        }
    }
}
