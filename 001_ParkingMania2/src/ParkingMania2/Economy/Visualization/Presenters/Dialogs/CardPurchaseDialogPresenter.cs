/*
 * Shows a card purchase in a confirm dialog by adding a card view to the shared purchase
 * confirmation. Initialize builds a view cache that reads the purchase's card and picks a view for
 * it through GetOrCreateCardView. UpdateViewCache refreshes that cache after the base does, and
 * SetViewFields then hands the cached view to the dialog. Uninitialize destroys the cache before
 * the base tears down.
 */
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Confirms buying a card; the dialog shows the card being bought, in the card view of its
    /// kind (as the suitcases show cards, so the store's own view of the card stays in the store).
    /// </summary>
    public class CardPurchaseDialogPresenter : AbstractConfirmPurchaseDialogPresenter<CardPurchase, ICardPurchaseDialogView>
    {
        /// <summary>
        /// Holds the card view for the current purchase. It is set only between Initialize and
        /// Uninitialize and is null outside that span.
        /// </summary>
        protected ViewCache<IEntity, IAbstractCardView> _cardView;

        public CardPurchaseDialogPresenter(ICardPurchaseDialogView view) : base(view) { }

        protected override void Initialize(CardPurchase model, ICardPurchaseDialogView view)
        {
            base.Initialize(model, view);
            // The card is read through a lambda, not captured once, so each cache update sees the
            // card of the current model.
            _cardView = new ViewCache<IEntity, IAbstractCardView>(() => _model.Card, GetOrCreateCardView);
        }

        protected override void Uninitialize(CardPurchase model, ICardPurchaseDialogView view)
        {
            // Destroyed before base.Uninitialize runs, while the model and view are still
            // attached.
            _cardView.DestroyView();
            _cardView = null;
            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(CardPurchase model)
        {
            base.UpdateViewCache(model);
            _cardView.UpdateViewCache();
        }

        protected override void SetViewFields(CardPurchase model)
        {
            base.SetViewFields(model);
            // Passes whatever the cache holds, which is null when GetOrCreateCardView found no
            // matching view.
            _view.SetCardView(_cardView.View);
        }

        /// <summary>
        /// A card of another kind, or an ItemsCard of another item type, gets no view.
        /// </summary>
        protected IAbstractCardView GetOrCreateCardView(IEntity card)
        {
            // An items card picks its view by the type of its items. Money and Crystal use the
            // currency view, and the three repair sizes use the repair view. Any other item type
            // returns null here, without trying the other card kinds below.
            var itemsCard = card as ItemsCard;
            if (itemsCard != null)
            {
                switch (itemsCard.ItemQuantity.ItemType)
                {
                    case ItemType.Money:
                    case ItemType.Crystal:
                        return ViewFactory.GetOrCreateView<IEntity, ICurrencyItemsCardView>(itemsCard);
                    case ItemType.RepairSmall:
                    case ItemType.RepairMiddle:
                    case ItemType.RepairLarge:
                        // The currency case is keyed by the card itself, but the repair view is
                        // keyed by the card's item quantity.
                        return ViewFactory.GetOrCreateView<IEntity, IRepairItemsCardView>(itemsCard.ItemQuantity);
                }
                return null;
            }
            // The other card kinds are tested in this order, and the first type match decides the
            // view.
            if (card is VehicleUpgradeCard)
                return ViewFactory.GetOrCreateView<IEntity, IVehicleUpgradeCardView>(card);
            if (card is VisualUpgradeCard)
                return ViewFactory.GetOrCreateView<IEntity, IVisualUpgradeCardView>(card);
            if (card is VehicleCard)
                return ViewFactory.GetOrCreateView<IEntity, IVehicleSaleInfoCardView>(card);
            if (card is SkinColorCard)
                return ViewFactory.GetOrCreateView<IEntity, ISkinColorCardView>(card);
            return null;
        }
    }
}
