/*
 * Repair-card storage presenter that adds nothing to its abstract base and only exposes it through
 * IItemStorageRepairCardPresenter.
 */
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
    public class ItemStorageRepairCardPresenter : AbstractItemStorageRepairCardPresenter, IItemStorageRepairCardPresenter
    {
        public ItemStorageRepairCardPresenter(IItemStorageRepairCardView view) : base(view)
        {
        }
    }
}
