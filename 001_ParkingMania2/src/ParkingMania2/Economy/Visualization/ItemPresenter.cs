/*
 * Binds an item model to an item view. The abstract base checks at Initialize that the model
 * implements IItem, and pushes the item type plus that type's capacity from ItemManager into the
 * view. It also routes the view's Clicked event to an overridable handler. The quantity subclass
 * also shows the quantity and re-pushes all fields whenever the ItemQuantity raises Changed, and
 * on click calls Interact on the model. Subscription is mirrored: each level adds its handlers
 * after the base's and removes them before calling the base.
 */
using System;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Visualization
{
	public abstract class ItemPresenter<T, U>: AbstractPresenter<T, U>, IItemPresenter where T: IEntity where U: IItemView
	{
		protected ItemPresenter(U view):
			base(view)
		{
		}

		protected override void Initialize(T model, U view)
		{
			base.Initialize(model, view);
			// The generic constraint only asks for IEntity, so the IItem requirement is checked at
			// runtime after base initialization; SetViewFields depends on it, because its `as
			// IItem` cast would otherwise yield null.
			if (model is IItem == false)
			{
				throw new Exception("model type must be derived from IItem");
			}
		}

		protected override void SubscribeEvents(T model, U view)
		{
			base.SubscribeEvents(model, view);
			view.Clicked += OnViewClicked;
		}

		protected override void UnsubscribeEvents(T model, U view)
		{
			view.Clicked -= OnViewClicked;
			base.UnsubscribeEvents(model, view);
		}

		/// <summary>
		/// Empty because an item view has no cached child views to rebuild.
		/// </summary>
		protected override void UpdateViewCache(T model)
		{
		}

		protected override void SetViewFields(T model)
		{
			ItemType itemType = (model as IItem).ItemType;
			_view.SetItemType(itemType);
			// Capacity comes from the item definition for that type in ItemManager, not from the
			// model instance.
			_view.SetCapacity(ItemManager.GetItem(itemType).Capacity);
		}

		protected virtual void OnViewClicked()
		{
		}
	}

	public class ItemQuantityPresenter<T, U>: ItemPresenter<T, U> where T: ItemQuantity where U: IItemQuantityView
	{
		public ItemQuantityPresenter(U view):
			base(view)
		{
		}

		protected override void SetViewFields(T itemQuantity)
		{
			base.SetViewFields(itemQuantity);
			_view.SetQuantity(itemQuantity.Quantity);
		}

		protected override void SubscribeEvents(T itemQuantity, U view)
		{
			base.SubscribeEvents(itemQuantity, view);
			itemQuantity.Changed += OnChanged;
		}

		protected override void UnsubscribeEvents(T itemQuantity, U view)
		{
			itemQuantity.Changed -= OnChanged;
			base.UnsubscribeEvents(itemQuantity, view);
		}

		private void OnChanged(object sender, ItemQuantityEventArgs e)
		{
			// Refreshes every field, type and capacity included, rather than patching only the
			// changed quantity.
			SetViewFields();
		}

		protected override void OnViewClicked()
		{
			base.OnViewClicked();
			// _model is typed T, an ItemQuantity, so Interact is called on the quantity the view
			// shows.
			_model.Interact();
		}
	}
}
