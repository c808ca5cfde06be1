/*
 * Specializes the shared player item bar presenter to crystals by returning ItemType.Crystal from
 * GetItemType.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    public class PlayerCrystalBarPresenter : AbstractPlayerItemBarPresenter<IPlayerCrystalBarView>, IPlayerCrystalBarPresenter
    {
        public PlayerCrystalBarPresenter(IPlayerCrystalBarView view) : base(view)
        {
        }
        protected override ItemType GetItemType()
        {
            return ItemType.Crystal;
        }
    }
}
