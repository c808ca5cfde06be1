using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Base of the player's balance bars: the bar shows how many items of one type the player's
    /// inventory holds and follows every change of that count.
    /// </summary>
    public abstract class AbstractPlayerItemBarPresenter<TView> : AbstractPresenter<Player, TView>
        where TView : IAbstractPlayerItemBarView
    {
        protected AbstractPlayerItemBarPresenter(TView view) : base(view) { }

        protected abstract ItemType GetItemType();

        protected override void UpdateViewCache(Player model)
        {
        }

        protected override void SetViewFields(Player model)
        {
            _view.SetItemQuantity(model.Inventory.CountOf(GetItemType()), true);
        }

        protected override void SubscribeEvents(Player model, TView view)
        {
            base.SubscribeEvents(model, view);
            model.Inventory.RegisterChangeAction(GetItemType(), OnItemQuantityChanged);
        }

        protected override void UnsubscribeEvents(Player model, TView view)
        {
            model.Inventory.UnregisterChangeAction(GetItemType(), OnItemQuantityChanged);
            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// A grown count also plays the bar's added effect.
        /// </summary>
        protected virtual void OnItemQuantityChanged(object sender, ItemQuantityEventArgs e)
        {
            var before = e.Before != null ? e.Before.Quantity : 0;
            var after = e.After.Quantity;
            SetViewField(() =>
            {
                _view.SetItemQuantity(after, false);
                if (after > before)
                {
                    _view.DoItemAdded();
                }
            });
        }
    }
}
