/*
 * Keeps a storage view in step with an ItemStorage. A ViewCacheList holds one child view per item,
 * fills itself from GetItems and hands views to the storage view through SetItems and AddItem. The
 * storage's Changed event re-sets all views, while ItemAdded and ItemRemoved add or drop a single
 * model's view in the cache. The cache is created in Initialize and its views destroyed in
 * Uninitialize, so every other member assumes Initialize has run. Views are also re-set whenever
 * the presenter becomes active.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Visualization.Presenters
{
	public class BaseItemStoragePresenter<T, U>: AbstractPresenter<ItemStorage<T>, IBaseItemStorageView<U>>, IBaseItemStoragePresenter
		where T: ItemQuantity
		where U: IItemQuantityView
	{
		protected ViewCacheList<T, U> _itemViewCacheList;

		public BaseItemStoragePresenter(IBaseItemStorageView<U> view):
			base(view)
		{
		}

		protected override void Initialize(ItemStorage<T> model, IBaseItemStorageView<U> view)
		{
			base.Initialize(model, view);
			// Built after base.Initialize because it reads _view; GetItems is virtual, so
			// subclasses decide which items get a view.
			_itemViewCacheList = new ViewCacheList<T, U>(GetItems, SetViewField, _view.SetItems, _view.AddItem, null);
		}

		protected override void Uninitialize(ItemStorage<T> model, IBaseItemStorageView<U> view)
		{
			// Child views are destroyed first, before the base uninitializes.
			_itemViewCacheList.DestroyViews();

			base.Uninitialize(model, view);
		}

		protected override void UpdateViewCache(ItemStorage<T> model)
		{
			_itemViewCacheList.UpdateViewsCache();
		}

		protected override void SetViewFields(ItemStorage<T> itemStorage)
		{
			_itemViewCacheList.SetViews();
		}

		protected override void SubscribeEvents(ItemStorage<T> itemStorage, IBaseItemStorageView<U> view)
		{
			base.SubscribeEvents(itemStorage, view);

			itemStorage.Changed += OnChanged;
			itemStorage.ItemAdded += OnItemAdded;
			itemStorage.ItemRemoved += OnItemRemoved;
		}

		protected override void UnsubscribeEvents(ItemStorage<T> itemStorage, IBaseItemStorageView<U> view)
		{
			itemStorage.Changed -= OnChanged;
			itemStorage.ItemAdded -= OnItemAdded;
			itemStorage.ItemRemoved -= OnItemRemoved;

			base.UnsubscribeEvents(itemStorage, view);
		}

		protected virtual IEnumerable<T> GetItems()
		{
			return _model.GetItems();
		}

		protected override void OnIsActiveChanged(bool active)
		{
			base.OnIsActiveChanged(active);
			if (active)
			{
				// Only on activation; deactivation leaves the views as they are.
				_itemViewCacheList.SetViews();
			}
		}

		private void OnChanged(object sender, ItemQuantityEventArgs itemQuantityEventArgs)
		{
			SetViewFields();
		}

		protected virtual void OnItemRemoved(IItemStorage storage, ItemQuantity itemQuantity)
		{
			// The downcast throws InvalidCastException if the storage raises an item that is not a
			// T.
			_itemViewCacheList.RemoveModel((T) itemQuantity);
		}

		protected virtual void OnItemAdded(IItemStorage storage, ItemQuantity itemQuantity)
		{
			_itemViewCacheList.AddModel((T) itemQuantity);
		}
	}
}
