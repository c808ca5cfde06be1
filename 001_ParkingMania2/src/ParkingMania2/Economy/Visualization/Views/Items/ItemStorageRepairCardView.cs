/*
 * Concrete repair card storage view that creates an ItemStorageRepairCardPresenter. All layout and
 * button handling come from AbstractItemStorageRepairCardView.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Items;

namespace ParkingMania2.Economy.Visualization.Views.Items
{
    public class ItemStorageRepairCardView : AbstractItemStorageRepairCardView, IItemStorageRepairCardView
    {
        protected override IEntityPresenter CreatePresenter()
        {
            return new ItemStorageRepairCardPresenter(this);
        }
    }
}
