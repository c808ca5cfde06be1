/*
 * Shows the player's money balance in a bar built on a quantity widget, driven by a
 * PlayerMoneyBarPresenter bound to this view.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.UGUI.Widgets;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// Balance bar of the player's money.
    /// </summary>
    public class PlayerMoneyBarView : AbstractPlayerItemBarView<QuantityParameterWidget>, IPlayerMoneyBarView
    {
        protected override IEntityPresenter CreatePresenter()
        {
            return new PlayerMoneyBarPresenter(this);
        }
    }
}
