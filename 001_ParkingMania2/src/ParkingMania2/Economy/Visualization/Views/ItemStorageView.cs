/*
 * Item storage list for plain ItemQuantity items and IItemQuantityView entries, which creates an
 * ItemStoragePresenter instead of the base presenter.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Items;

namespace ParkingMania2.Economy.Visualization.Views
{
    public class ItemStorageView : BaseItemStorageView<ItemQuantity, IItemQuantityView>, IItemStorageView
    {
        protected override IEntityPresenter CreatePresenter()
        {
            return new ItemStoragePresenter(this);
        }
    }
}
