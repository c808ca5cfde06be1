using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Awards;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Presenters.Awards
{
    /// <summary>
    /// Items of a mission's award, one item view for each item applying gives. Those items are
    /// worked out by the award and are nobody's entities, so they are registered for their views
    /// while shown and unregistered after.
    /// </summary>
    public class MissionItemsAwardPresenter : AbstractPresenter<ItemsAward, IMissionItemsAwardView>
    {
        protected List<ItemQuantity> _items;
        protected List<IItemQuantityView> _itemViews;

        public MissionItemsAwardPresenter(IMissionItemsAwardView view) : base(view) { }

        protected override void Initialize(ItemsAward model, IMissionItemsAwardView view)
        {
            base.Initialize(model, view);
            _items = model.Items;
            _items.ForEach(item => item.Register(EntityContainer.Instance));
            _itemViews = _items.Select(item => (IItemQuantityView)ViewFactory.GetOrCreateView<IEntity, IMissionAwardItemView>(item)).ToList();
        }

        protected override void Uninitialize(ItemsAward model, IMissionItemsAwardView view)
        {
            _itemViews.ForEach(itemView => itemView.DestroyView());
            _items.ForEach(item => item.Unregister(EntityContainer.Instance));
            _itemViews = null;
            _items = null;
            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(ItemsAward model)
        {
        }

        protected override void SetViewFields(ItemsAward model)
        {
            _view.SetIsExtra(model.IsExtra);
            _view.SetItemViews(_itemViews);
        }
    }
}
