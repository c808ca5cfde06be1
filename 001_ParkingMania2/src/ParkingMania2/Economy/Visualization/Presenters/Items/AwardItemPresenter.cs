/*
 * Binds a plain ItemQuantity to a mission award item view, reusing the base item-quantity
 * presenter without adding behaviour.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
    public class AwardItemPresenter : ItemQuantityPresenter<ItemQuantity, IMissionAwardItemView>
    {
        public AwardItemPresenter(IMissionAwardItemView view) : base(view)
        {
        }
    }
}
