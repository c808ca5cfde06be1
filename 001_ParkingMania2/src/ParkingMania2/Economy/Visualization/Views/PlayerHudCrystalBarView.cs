using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.UGUI.Widgets;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// HUD bar of the player's crystals, shown while the balance changes.
    /// </summary>
    public class PlayerHudCrystalBarView : AbstractPlayerHudItemBarView<QuantityParameterWidget>, IPlayerHudCrystalBarView
    {
        protected override IEntityPresenter CreatePresenter()
        {
            return new PlayerHudCrystalBarPresenter(this);
        }
    }
}
