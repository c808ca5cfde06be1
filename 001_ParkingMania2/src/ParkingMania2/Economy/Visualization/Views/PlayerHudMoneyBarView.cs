using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.UGUI.Widgets;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// HUD bar of the player's money, shown while the balance changes.
    /// </summary>
    public class PlayerHudMoneyBarView : AbstractPlayerHudItemBarView<QuantityParameterWidget>, IPlayerHudMoneyBarView
    {
        protected override IEntityPresenter CreatePresenter()
        {
            return new PlayerHudMoneyBarPresenter(this);
        }
    }
}
