/*
 * Binds the shared player item bar presenter to the money balance bar view. Like the HUD money bar
 * it shows money, but through IPlayerMoneyBarView.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Balance bar for the player's money.
    /// </summary>
    public class PlayerMoneyBarPresenter : AbstractPlayerItemBarPresenter<IPlayerMoneyBarView>
    {
        public PlayerMoneyBarPresenter(IPlayerMoneyBarView view) : base(view)
        {
        }

        protected override ItemType GetItemType()
        {
            return ItemType.Money;
        }
    }
}
