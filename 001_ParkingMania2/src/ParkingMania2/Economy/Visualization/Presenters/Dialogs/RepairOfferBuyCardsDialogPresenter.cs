/*
 * Shows a dialog offering a repair card the player lacks, with the card's ItemQuantity as the
 * model. Initialize builds a cached card view over the current model, and SetViewFields fills the
 * dialog from that view, from the store's purchase status and from the ad manager's readiness. The
 * view's buttons and the ad manager's readiness event are subscribed together and unsubscribed
 * before the base. The ad button creates a one-card award and hands it to the rewarded-ad flow
 * through the event system.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Engine;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Offer of a lacking repair card (the model is the card's item quantity). Buying is possible
    /// while the store sells that card; confirming or the shop button opens the store's cards.
    /// Earning closes the offer. A small repair card can also be had for an ad, as in the repair
    /// card storage.
    /// </summary>
    public class RepairOfferBuyCardsDialogPresenter : AbstractConfirmDialogPresenter<ItemQuantity, IRepairOfferBuyCardsDialogView>
    {
        /// <summary>
        /// Exists only between Initialize and Uninitialize, so every use of it must come inside
        /// that span.
        /// </summary>
        private ViewCache<IEntity, IAbstractCardView> _cardView;

        public RepairOfferBuyCardsDialogPresenter(IRepairOfferBuyCardsDialogView view) : base(view) { }

        protected override void Initialize(ItemQuantity model, IRepairOfferBuyCardsDialogView view)
        {
            base.Initialize(model, view);
            // The lambda reads _model at each refresh, so the cache follows a model change; each
            // GetOrCreateView call adds one user to the view it returns.
            _cardView = new ViewCache<IEntity, IAbstractCardView>(() => _model,
                m => ViewFactory.GetOrCreateView<IEntity, IRepairItemsCardView>(m));
        }

        protected override void Uninitialize(ItemQuantity model, IRepairOfferBuyCardsDialogView view)
        {
            // The card view is released while _cardView is still set, before the base tears down
            // the rest.
            _cardView.DestroyView();
            _cardView = null;
            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(ItemQuantity model)
        {
            base.UpdateViewCache(model);
            // The base cache is refreshed first, then the card view for the same model.
            _cardView.UpdateViewCache();
        }

        protected override void SetViewFields(ItemQuantity model)
        {
            base.SetViewFields(model);
            _view.SetCardType(CardType.Repair);
            _view.SetCardView(_cardView.View);
            _view.SetCanBuy(GetCanBuyCommandData());
            // Only the small repair card can be earned from an ad, so for any other item type the
            // button is hidden.
            _view.SetAdvertisementsButtonActive(model.ItemType == ItemType.RepairSmall);
            _view.SetCanShowAdvertisement(GetCanShowAdvertisementCommandData());
        }

        protected override void SubscribeEvents(ItemQuantity model, IRepairOfferBuyCardsDialogView view)
        {
            base.SubscribeEvents(model, view);
            view.GoToShopButton.ButtonClicked += OnGoToShopButtonClicked;
            view.EarnButton.ButtonClicked += OnEarnButtonClicked;
            view.AdvertisementsButtonClicked += OnAdvertisementsButtonClicked;
            // The ad manager is a singleton, so this handler must be removed in UnsubscribeEvents
            // or the manager keeps calling into a closed dialog.
            AdvertisementsManager.Instance.IsReadyChanged += OnAdvertisementsIsReadyChanged;
        }

        protected override void UnsubscribeEvents(ItemQuantity model, IRepairOfferBuyCardsDialogView view)
        {
            view.GoToShopButton.ButtonClicked -= OnGoToShopButtonClicked;
            view.EarnButton.ButtonClicked -= OnEarnButtonClicked;
            view.AdvertisementsButtonClicked -= OnAdvertisementsButtonClicked;
            AdvertisementsManager.Instance.IsReadyChanged -= OnAdvertisementsIsReadyChanged;
            base.UnsubscribeEvents(model, view);
        }

        protected override void ConfirmButtonClicked()
        {
            GameEventSystem.Instance.AddEvent(new StoreButtonClickEvent(StoreViewState.Cards));
        }

        protected override void CloseButtonClicked()
        {
        }

        /// <summary>
        /// The store's card purchase of this repair card decides; a card the store doesn't sell
        /// can't be bought.
        /// </summary>
        private ICommandData GetCanBuyCommandData()
        {
            // The first purchase whose ItemsCard holds the same item type wins; with none found,
            // buying shows as an Error status.
            CardPurchase cardPurchase = PlayerManager.Instance.Player.GameStore.CardPurchases
                .FirstOrDefault(p => p.Card is ItemsCard && ((ItemsCard)p.Card).ItemQuantity.ItemType == _model.ItemType);
            return cardPurchase != null ? cardPurchase.CanPurchase().CommandData : CommandData.GetData(CommandStatus.Error);
        }

        private ICommandData GetCanShowAdvertisementCommandData()
        {
            return AdvertisementsManager.Instance.IsReady ? CommandData.Ok : CommandData.GetData(CommandStatus.Error);
        }

        private void OnGoToShopButtonClicked()
        {
            // Sends the same store event as the confirm button, then closes the dialog.
            ConfirmButtonClicked();
            CloseDialog();
        }

        private void OnEarnButtonClicked()
        {
            CloseDialog();
        }

        /// <summary>
        /// With an ad ready, a free small repair card award is made and the rewarded ad flow is
        /// started for it; otherwise a warning keyed by the ad status is shown.
        /// </summary>
        private void OnAdvertisementsButtonClicked()
        {
            // One status is read and used for both the branch and the warning key, so both agree.
            ICommandData commandData = GetCanShowAdvertisementCommandData();
            if (commandData.IsOk())
            {
                // The award is always one RepairSmall card, which matches the only case where the
                // button is shown.
                ItemsAward itemsAward = new ItemsAward(AwardType.WatchAdForFreeRepairCard, null,
                    new List<ItemQuantity> { new ItemQuantity(ItemType.RepairSmall, 1) }, false);
                // The award is registered in the entity container and initialized before the event
                // carries it.
                itemsAward.Register(EntityContainer.Instance);
                itemsAward.Initialize();
                GameEventSystem.Instance.AddEvent(new RewardedAdvertisementControlEvent(itemsAward));
            }
            else
            {
                GameEventSystem.Instance.AddEvent(new WarningMessageEvent(DialogsKeyBuilder.BuildConfirmRepairWatchAdButtonKey(commandData)));
            }
        }

        private void OnAdvertisementsIsReadyChanged(bool isReady)
        {
            // Readiness is read again from the manager rather than from the argument, so the view
            // shows the manager's current state.
            SetViewField(() => _view.SetCanShowAdvertisement(GetCanShowAdvertisementCommandData()));
        }
    }
}
