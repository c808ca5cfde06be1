using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Visualization.Presenters.Cards
{
	/// <summary>
	/// Card of an item quantity. The store and the repair storages bind the card view to the
	/// ItemQuantity, the suitcases bind a currency card to its ItemsCard; either way the view shows
	/// that quantity: type, amount, capacity of one item and of them all. The card count is the
	/// ItemsCard's count, or the quantity for a bare ItemQuantity.
	/// </summary>
	public class ItemsCardPresenter : AbstractPresenter<IEntity, IItemsCardView>
	{
		public ItemsCardPresenter(IItemsCardView view) : base(view)
		{
		}

		protected ItemQuantity ItemQuantity
		{
			get
			{
				var itemsCard = _model as ItemsCard;
				return itemsCard != null ? itemsCard.ItemQuantity : (ItemQuantity)_model;
			}
		}

		protected override void UpdateViewCache(IEntity model)
		{
		}

		protected override void SetViewFields(IEntity model)
		{
			var itemQuantity = ItemQuantity;
			var itemsCard = model as ItemsCard;
			_view.SetItemType(itemQuantity.ItemType);
			_view.SetQuantity(itemQuantity.Quantity);
			_view.SetCapacity(ItemManager.GetItem(itemQuantity.ItemType).Capacity);
			_view.SetItemCapacity((long)itemQuantity.Capacity);
			_view.SetCardCount(itemsCard != null ? itemsCard.Count : itemQuantity.Quantity);
		}

		protected override void SubscribeEvents(IEntity model, IItemsCardView view)
		{
			base.SubscribeEvents(model, view);
			ItemQuantity.Changed += OnChanged;
		}

		protected override void UnsubscribeEvents(IEntity model, IItemsCardView view)
		{
			ItemQuantity.Changed -= OnChanged;
			base.UnsubscribeEvents(model, view);
		}

		private void OnChanged(object sender, ItemQuantityEventArgs e)
		{
			SetViewFields();
		}
	}
}
