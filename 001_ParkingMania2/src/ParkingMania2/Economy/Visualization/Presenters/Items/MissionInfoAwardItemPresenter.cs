/*
 * Binds a plain ItemQuantity to a mission-info award view, using the item-quantity presenter base
 * unchanged and exposing it via IMissionInfoAwardItemPresenter.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
    public class MissionInfoAwardItemPresenter : ItemQuantityPresenter<ItemQuantity, IMissionInfoAwardItemView>, IMissionInfoAwardItemPresenter
    {
        public MissionInfoAwardItemPresenter(IMissionInfoAwardItemView view) : base(view)
        {
        }
    }
}
