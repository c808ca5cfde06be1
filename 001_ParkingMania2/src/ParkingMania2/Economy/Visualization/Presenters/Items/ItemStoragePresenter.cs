/*
 * Presents a storage of plain ItemQuantity entries, each shown through an IItemQuantityView, using
 * the generic storage presenter base as it is.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
    public class ItemStoragePresenter : BaseItemStoragePresenter<ItemQuantity, IItemQuantityView>, IItemStoragePresenter
    {
        public ItemStoragePresenter(IBaseItemStorageView<IItemQuantityView> view) : base(view)
        {
        }
    }
}
