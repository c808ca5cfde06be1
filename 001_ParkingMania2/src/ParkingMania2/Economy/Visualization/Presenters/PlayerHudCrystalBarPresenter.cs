/*
 * Binds the shared player item bar presenter to the HUD crystal bar view. The only choice it makes
 * is the item, crystals, which it returns from GetItemType.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// HUD bar for the player's crystals.
    /// </summary>
    public class PlayerHudCrystalBarPresenter : AbstractPlayerItemBarPresenter<IPlayerHudCrystalBarView>
    {
        public PlayerHudCrystalBarPresenter(IPlayerHudCrystalBarView view) : base(view)
        {
        }

        protected override ItemType GetItemType()
        {
            return ItemType.Crystal;
        }
    }
}
