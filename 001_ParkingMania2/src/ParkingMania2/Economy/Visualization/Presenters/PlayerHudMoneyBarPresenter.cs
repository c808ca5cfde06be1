/*
 * Binds the shared player item bar presenter to the HUD money bar view, selecting money as the
 * shown item through GetItemType.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// HUD bar for the player's money.
    /// </summary>
    public class PlayerHudMoneyBarPresenter : AbstractPlayerItemBarPresenter<IPlayerHudMoneyBarView>
    {
        public PlayerHudMoneyBarPresenter(IPlayerHudMoneyBarView view) : base(view)
        {
        }

        protected override ItemType GetItemType()
        {
            return ItemType.Money;
        }
    }
}
