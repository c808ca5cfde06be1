/*
 * Extends the base item-quantity presentation to items with a capacity limit. After the base
 * fields are set, the view also gets the maximum quantity and whether the item is full.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization
{
    public class LimitedItemQuantityPresenter<T, U> : ItemQuantityPresenter<T, U>
        where T : ItemLimitedQuantity
        where U : ILimitedItemQuantityView
    {
        public LimitedItemQuantityPresenter(U view) : base(view)
        {
        }

        protected override void SetViewFields(T itemQuantity)
        {
            base.SetViewFields(itemQuantity);
            _view.SetMaxQuantity(itemQuantity.MaxQuantity);
            _view.SetIsFull(itemQuantity.IsFull);
        }
    }
}
