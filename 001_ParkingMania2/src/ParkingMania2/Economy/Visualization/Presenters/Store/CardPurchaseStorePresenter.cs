/*
 * Store presenter for card purchases: it adds a card view to the shared store fields. The card
 * view is picked from the card's runtime type through ViewFactory. It is re-resolved on each cache
 * update, and the previous view is destroyed when a different one comes back. When a purchase
 * completes, the card view is set to StorePurchased and then straight back to None.
 */
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Store;

namespace ParkingMania2.Economy.Visualization.Presenters.Store
{
	public class CardPurchaseStorePresenter: AbstractGamePurchaseStorePresenter<CardPurchase, ICardPurchaseStoreView>, ICardPurchaseStorePresenter
	{
		public CardPurchaseStorePresenter(ICardPurchaseStoreView view): base(view){ }

		protected IAbstractCardView _cardView;

		protected override void Initialize(CardPurchase model, ICardPurchaseStoreView view)
		{
			base.Initialize(model, view);
			// May be null when the card is null or is an ItemsCard whose item type has no case
			// below.
			_cardView = GetOrCreateCardView(_model.Card);
		}

		protected override void Uninitialize(CardPurchase model, ICardPurchaseStoreView view)
		{
			// The check is needed because GetOrCreateCardView can return null.
			if (_cardView != null)
			{
				_cardView.DestroyView();
			}

			base.Uninitialize(model, view);
		}

		protected override void UpdateViewCache(CardPurchase model)
		{
			base.UpdateViewCache(model);
			UpdateCardViewCache(_model.Card);
		}

		protected override void SetViewFields(CardPurchase model)
		{
			base.SetViewFields(model);
			_view.SetCardView(_cardView);
		}

		protected override void SubscribeEvents(CardPurchase model, ICardPurchaseStoreView view)
		{
			base.SubscribeEvents(model, view);

			model.PurchaseCompleted += OnPurchaseCompleted;
		}

		protected override void UnsubscribeEvents(CardPurchase model, ICardPurchaseStoreView view)
		{
			base.UnsubscribeEvents(model, view);
			
			model.PurchaseCompleted -= OnPurchaseCompleted;
		}

		protected IAbstractCardView GetOrCreateCardView(ICard card)
		{
			// Checks run in order and the first match wins. An ItemsCard that is neither money nor
			// one of the three repair sizes falls out of the switch and returns null, without
			// reaching the generic fallback.
			if (card is ItemsCard)
			{
				var itemsCard = card as ItemsCard;
				switch (itemsCard.ItemQuantity.ItemType)
				{
					case ItemType.Money:
						// Money and repair views are keyed on the card's ItemQuantity, not on the
						// card itself.
						return ViewFactory.GetOrCreateView<IEntity, ICurrencyItemsCardView>(itemsCard.ItemQuantity);
					case ItemType.RepairSmall:
					case ItemType.RepairMiddle:
					case ItemType.RepairLarge:
						return ViewFactory.GetOrCreateView<IEntity, IAbstractRepairItemsCardView>(itemsCard.ItemQuantity);
				}
			}
			else if (card is VehicleUpgradeCard)
			{
				return ViewFactory.GetOrCreateView<IEntity, IAbstractVehicleUpgradeCardView>(card);
			}
			else if (card is VisualUpgradeCard)
			{
				return ViewFactory.GetOrCreateView<IEntity, IAbstractVisualUpgradeCardView>(card);
			}
			else if (card is VehicleCard)
			{
				return ViewFactory.GetOrCreateView<IEntity, IAbstractVehicleSaleInfoCardView>(card);
			}
			else if (card is SkinColorCard)
			{
				return ViewFactory.GetOrCreateView<IEntity, IAbstractSkinColorCardView>(card);
			}
			else if (card != null)
			{
				// Any other non-null card gets the generic card view; a null card yields null.
				return ViewFactory.GetOrCreateView<IEntity, IAbstractCardView>(card);
			}

			return null;
		}

		protected virtual void UpdateCardViewCache(ICard card)
		{
			var view = _cardView;
			var newView = GetOrCreateCardView(card);

			// If the factory hands back the same instance, it is kept; a different or null result
			// destroys the old view, and _cardView becomes null in the null case.
			if (newView != view && view != null)
			{
				view.DestroyView();
			}

			_cardView = newView;
		}

		protected virtual void OnPurchaseCompleted(IGamePurchase gamePurchase)
		{
			// Setting StorePurchased and then None at once leaves the view in None; only the
			// transition itself is visible to the view.
			_cardView.SetCardViewState(CardViewState.StorePurchased);
			_cardView.SetCardViewState(CardViewState.None);
		}
	}
}
