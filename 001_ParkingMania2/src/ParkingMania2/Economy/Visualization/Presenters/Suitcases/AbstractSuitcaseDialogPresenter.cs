/*
 * Runs a suitcase dialog. It keeps one cached card view per card of the suitcase model, sends the
 * suitcase type, close permission and per-card apply permission to the view, and reacts to card
 * selection and the close button. Initialize builds the card view cache, UpdateViewCache rebuilds
 * it, SetViewFields fills the dialog, and the subscribe and unsubscribe pairs attach model, view,
 * card view and advertisement handlers. Selecting a card applies it, offers a video ad that grants
 * a free card, or shows a warning. Closing is allowed only while no card can still be applied, and
 * it removes the suitcase from the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Suitcases;
using ParkingMania2.Engine;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using UniRx;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Presenters.Suitcases
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Abstract suitcase dialog presenter.
    /// </summary>
    public abstract class AbstractSuitcaseDialogPresenter<T, U> : AbstractPresenter<T, U>
        where T : Suitcase
        where U : IAbstractSuitcaseDialogView
    {
        /// <summary>
        /// Card views.
        /// </summary>
        protected ViewCacheList<ICard, IAbstractCardView> _cardViews;

        /// <summary>
        /// Constructor.
        /// </summary>
        protected AbstractSuitcaseDialogPresenter(U view) : base(view)
        {
        }

        /// <summary>
        /// Initialize presenter.
        /// </summary>
        protected override void Initialize(T model, U view)
        {
            base.Initialize(model, view);

            // The cache takes its models from GetCards and builds each view through
            // GetOrCreateCardView, so overrides of those methods change which cards are shown and
            // how.
            _cardViews = new ViewCacheList<ICard, IAbstractCardView>(
                GetCards,
                SetViewField,
                SetCardViews,
                null,
                GetOrCreateCardView);
        }

        /// <summary>
        /// Uninitialize presenter.
        /// </summary>
        protected override void Uninitialize(T model, U view)
        {
            // The views are destroyed before the field is cleared. After this line
            // UnsubscribeEvents would hit a null _cardViews when it walks ViewList, so
            // unsubscription has to run before uninitialization.
            _cardViews.DestroyViews();
            _cardViews = null;

            base.Uninitialize(model, view);
        }

        /// <summary>
        /// Update view cache.
        /// </summary>
        protected override void UpdateViewCache(T model)
        {
            UpdateCardViewsCache();
        }

        /// <summary>
        /// Set view fields.
        /// </summary>
        protected override void SetViewFields(T model)
        {
            // The card views are placed first. The apply-state dictionary sent two lines later is
            // keyed by those same view instances.
            _cardViews.SetViews();

            _view.SetSuitcaseType(model.AwardType, model.SuitcaseType);
            _view.SetCanClose(GetCanClose());
            _view.SetCanApplyCards(GetCanApplyCardsCommandData());
        }

        /// <summary>
        /// Subscribe model and view events.
        /// </summary>
        protected override void SubscribeEvents(T model, U view)
        {
            base.SubscribeEvents(model, view);

            _model.AppliedCardsChanged += OnAppliedCardsChanged;
            _model.CanApplyCardCanExecuteChanged += OnCanApplyCardCanExecuteChanged;
            _model.FreeCardCountChanged += OnFreeCardCountChanged;
            // The advertisement manager is a long-lived singleton, so this handler must be removed
            // in UnsubscribeEvents or the singleton keeps calling into a presenter that is gone.
            AdvertisementsManager.Instance.IsReadyChanged += OnAdvertisementsIsReadyChanged;

            _view.CloseButtonClicked += OnCloseButtonClicked;

            // This only reaches views that exist at subscription time. Views created later get
            // their handler in UpdateCardViewsCache.
            foreach (var cardView in _cardViews.ViewList)
            {
                cardView.Selected += OnCardViewSelected;
            }

            // Cards is a reactive value. This subscription is tied to the presenter through
            // RegisterInPresenter rather than being removed in UnsubscribeEvents.
            _model.Cards
                .AsObservable()
                .Subscribe(OnCardsChanged)
                .RegisterInPresenter(this);
        }

        /// <summary>
        /// Unsubscribe model and view events.
        /// </summary>
        protected override void UnsubscribeEvents(T model, U view)
        {
            _model.AppliedCardsChanged -= OnAppliedCardsChanged;
            _model.CanApplyCardCanExecuteChanged -= OnCanApplyCardCanExecuteChanged;
            _model.FreeCardCountChanged -= OnFreeCardCountChanged;
            AdvertisementsManager.Instance.IsReadyChanged -= OnAdvertisementsIsReadyChanged;

            _view.CloseButtonClicked -= OnCloseButtonClicked;

            foreach (var cardView in _cardViews.ViewList)
            {
                cardView.Selected -= OnCardViewSelected;
            }

            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// Set card views.
        /// </summary>
        protected void SetCardViews()
        {
            SetCardViews(_cardViews.ViewList);
        }

        /// <summary>
        /// Set card views.
        /// </summary>
        protected virtual void SetCardViews(List<IAbstractCardView> views)
        {
            _view.SetCardViews(views);
        }

        /// <summary>
        /// Get card views models.
        /// </summary>
        protected virtual IEnumerable<ICard> GetCards()
        {
            return _model.Cards.Value;
        }

        /// <summary>
        /// Get or create card view.
        /// </summary>
        protected virtual IAbstractCardView GetOrCreateCardView(ICard card)
        {
            // Money and Crystal views are built from the card itself, but repair views are built
            // from its ItemQuantity, which is why CompareCardViewModel matches repair cards by
            // ItemQuantity.Id. Item types not listed here fall through to the null return.
            if (card is ItemsCard)
            {
                var itemsCard = card as ItemsCard;
                switch (itemsCard.ItemQuantity.ItemType)
                {
                case ItemType.Money:
                case ItemType.Crystal:
                    return ViewFactory.GetOrCreateView<IEntity, ICurrencyItemsCardView>(itemsCard);
                case ItemType.RepairSmall:
                case ItemType.RepairMiddle:
                case ItemType.RepairLarge:
                    return ViewFactory.GetOrCreateView<IEntity, IRepairItemsCardView>(itemsCard.ItemQuantity);
                }
            }
            else if (card is VehicleUpgradeCard)
            {
                return ViewFactory.GetOrCreateView<IEntity, IVehicleUpgradeCardView>(card);
            }
            else if (card is VisualUpgradeCard)
            {
                return ViewFactory.GetOrCreateView<IEntity, IVisualUpgradeCardView>(card);
            }
            else if (card is VehicleCard)
            {
                return ViewFactory.GetOrCreateView<IEntity, IVehicleSaleInfoCardView>(card);
            }
            else if (card is SkinColorCard)
            {
                return ViewFactory.GetOrCreateView<IEntity, ISkinColorCardView>(card);
            }

            // Card types not matched above get no view.
            return null;
        }

        /// <summary>
        /// Update card views cache.
        /// </summary>
        protected virtual void UpdateCardViewsCache()
        {
            // Handlers are removed from the old list and added to the new one. Views dropped from
            // the cache stop reporting selections, new views start reporting them, and views kept
            // in both end up with exactly one subscription.
            foreach (var cardView in _cardViews.ViewList)
            {
                cardView.Selected -= OnCardViewSelected;
            }

            _cardViews.UpdateViewsCache();

            foreach (var cardView in _cardViews.ViewList)
            {
                cardView.Selected += OnCardViewSelected;
            }
        }

        /// <summary>
        /// Get can close command data.
        /// </summary>
        protected virtual ICommandData GetCanClose()
        {
            // Closing is blocked with NeedOpenAllCards while any card would still return Ok. For
            // example, with three cards of which two are applied, the third gets the model's
            // CanApplyCard status; if that status is Ok, closing is refused, otherwise it is
            // allowed.
            if (GetCards().Any(card => GetCanApplyCardCommandData(card).CommandStatus == CommandStatus.Ok))
            {
                return CommandData.GetData(CommandStatus.NeedOpenAllCards);
            }
            
            return CommandData.Ok;
        }

        /// <summary>
        /// Get can apply cards command data.
        /// </summary>
        protected virtual Dictionary<IAbstractCardView, ICommandData> GetCanApplyCardsCommandData()
        {
            // Each card is keyed by the view that CompareCardViewModel matches to it. ToDictionary
            // rejects null and repeated keys, so every card must match its own distinct view in
            // ViewList.
            return GetCards()
                .ToDictionary(
                    c => _cardViews.ViewList.FirstOrDefault(v => { return CompareCardViewModel(c, v); }),
                    card => GetCanApplyCardCommandData(card));
        }

        /// <summary>
        /// Get can apply card command data.
        /// </summary>
        protected ICommandData GetCanApplyCardCommandData(ICard card)
        {
            // Applied cards report CardAlreadyApplied. Every other card gets the model's single
            // CanApplyCard status, which does not depend on which card is asked about.
            if (_model.AppliedCards.Contains(card))
            {
                return CommandData.GetData(CommandStatus.CardAlreadyApplied);
            }

            return _model.CanApplyCard().CommandData;
        }

        /// <summary>
        /// Get can show advertisements command data.
        /// </summary>
        protected virtual ICommandData GetCanShowAdvertisementCommandData()
        {
            // Returns Error when every card is already free (for example, CardCount 3 and
            // FreeCardCount 3) or when no ad is ready.
            if (_model.FreeCardCount >= _model.CardCount)
            {
                return CommandData.GetData(CommandStatus.Error);
            }

            if (!AdvertisementsManager.Instance.IsReady)
            {
                return CommandData.GetData(CommandStatus.Error);
            }

            return CommandData.Ok;
        }

        /// <summary>
        /// Compare card view model.
        /// </summary>
        protected bool CompareCardViewModel(ICard model, IAbstractCardView view)
        {
            // For Cards and repair item types, the view's Id is compared with ItemQuantity.Id,
            // because repair views are created from the ItemQuantity. All other cards are compared
            // by their own Id.
            var itemsCardModel = model as ItemsCard;
            if (itemsCardModel != null)
            {
                switch (itemsCardModel.ItemQuantity.ItemType)
                {
                    case ItemType.Cards:
                    case ItemType.RepairSmall:
                    case ItemType.RepairMiddle:
                    case ItemType.RepairLarge:
                        return itemsCardModel.ItemQuantity.Id == view.Id;
                    default:
                        return model.Id == view.Id;
                }
            }

            return model.Id == view.Id;
        }

        /// <summary>
        /// Close button clicked event handler.
        /// </summary>
        protected virtual void CloseButtonClicked()
        {
            // This runs as the callback of the hide event queued in OnCloseButtonClicked. The
            // suitcase is used and removed from the player before the rate check, so that check
            // sees only the suitcases that remain.
            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.ConfirmPurchase));
            _model.Use();
            PlayerManager.Instance.Player.RemoveSuitcase(_model);

            if (CanShowRateGameDialog())
            {
                ShowRateGameDialog();
            }
        }

        protected virtual bool CanShowRateGameDialog()
        {
            var player = PlayerManager.Instance.Player;
            // The rate dialog is offered only after the player's last suitcase is gone, and only
            // if the rate-me command allows it.
            return !player.Suitcases.Any() && player.PlayerDataInfo.CanShowRateMeDialog().IsOk();
        }

        protected virtual void ShowRateGameDialog()
        {
            PlayerManager.Instance.Player.PlayerDataInfo.CanShowRateMeDialog().Execute(false);
            GameEventSystem.Instance.AddEvent(new ShowRateGameDialogControlEvent());
        }

        #region event handlers

        /// <summary>
        /// Cards changed event handler.
        /// </summary>
        protected virtual void OnCardsChanged(List<ICard> cards)
        {
            // The cache is rebuilt before SetViews, so the dialog receives views for the new card
            // list with their Selected handlers already moved over.
            SetViewField(() =>
            {
                UpdateCardViewsCache();
                _cardViews.SetViews();
            });
        }

        /// <summary>
        /// On apllied cards changed event handler.
        /// </summary>
        protected virtual void OnAppliedCardsChanged()
        {
            // Applying a card can change both whether closing is allowed and each card's status,
            // so both are recomputed together.
            SetViewField(() =>
            {
                _view.SetCanClose(GetCanClose());
                _view.SetCanApplyCards(GetCanApplyCardsCommandData());
            });
        }

        /// <summary>
        /// Can apply card can execute changed event handler.
        /// </summary>
        protected virtual void OnCanApplyCardCanExecuteChanged(CommandResult commandResult)
        {
            SetViewField(() =>
            {
                _view.SetCanClose(GetCanClose());
                _view.SetCanApplyCards(GetCanApplyCardsCommandData());
            });
        }

        /// <summary>
        /// On free card count changed event handler.
        /// </summary>
        protected virtual void OnFreeCardCountChanged()
        {
        }

        /// <summary>
        /// On advertisements is ready changed event handler.
        /// </summary>
        protected virtual void OnAdvertisementsIsReadyChanged(bool isReady)
        {
        }

        /// <summary>
        /// On card selected.
        /// </summary>
        protected virtual void OnCardViewSelected(IAbstractCardView cardView)
        {
            // FindIndex returns -1 when no card matches the view, and cards[-1] would then throw.
            // The selected view must therefore belong to one of the current cards.
            var cards = GetCards().ToList();
            var selectedCardIndex = cards.FindIndex(card => { return CompareCardViewModel(card, cardView); });
            _model.SetSelectedCardIndex(selectedCardIndex);

            var applyCardCommandData = GetCanApplyCardCommandData(cards[selectedCardIndex]);
            var closeCommandData = GetCanClose();

            // Ok applies the selected card at once. RequiredOk or NotEnoughItems leads to the ad
            // path. Any other status produces a warning, keyed for the close button when closing
            // is allowed and for the apply button otherwise.
            if (applyCardCommandData.CommandStatus == CommandStatus.Ok)
            {
                _model.CanApplyCard().Execute(true);
            }
            else if (applyCardCommandData.CommandStatus == CommandStatus.RequiredOk ||
                     applyCardCommandData.CommandStatus == CommandStatus.NotEnoughItems)
            {
                var adCommandData = GetCanShowAdvertisementCommandData();
                if (adCommandData.IsOk())
                {
                    // Only Finished or Skipped results grant a free card. The card is then looked
                    // up again through _model.SelectedCard, which was set above, and applied only
                    // if the increment made its status Ok.
                    AdvertisementsManager.Instance.ShowVideoAds()
                        .Where(r => r == AdsShowResult.Finished || r == AdsShowResult.Skipped)
                        .Subscribe(r =>
                        {
                            _model.IncreaseFreeCardCount();

                            applyCardCommandData = GetCanApplyCardCommandData(_model.SelectedCard);
                            if (applyCardCommandData.CommandStatus == CommandStatus.Ok)
                            {
                                _model.CanApplyCard().Execute(true);
                            }
                        });
                }
                else
                {
                    GameEventSystem.Instance.AddEvent(
                        new WarningMessageEvent(SuitcaseKeyBuilder.BuildSuitcaseWatchAdButtonKey(adCommandData)));
                }
            }
            else if (closeCommandData.IsOk())
            {
                GameEventSystem.Instance.AddEvent(
                        new WarningMessageEvent(SuitcaseKeyBuilder.BuildCloseButtonKey(_model.SuitcaseKind, closeCommandData)));
            }
            else
            {
                GameEventSystem.Instance.AddEvent(
                        new WarningMessageEvent(SuitcaseKeyBuilder.BuildApplyCardButtonKey(_model.SuitcaseKind, applyCardCommandData)));
            }
        }

        /// <summary>
        /// On close button clicked.
        /// </summary>
        protected virtual void OnCloseButtonClicked()
        {
            // When closing is allowed the dialog is hidden, with CloseButtonClicked passed as the
            // callback. Otherwise a warning built from the refusing status is shown.
            var canCloseCommandData = GetCanClose();
            if (canCloseCommandData.IsOk())
            {
                GameEventSystem.Instance.AddEvent(
                    new HideDialogControlEvent(_view.DialogType, null, CloseButtonClicked, false, HideDialogResult.None));
            }
            else
            {
                GameEventSystem.Instance.AddEvent(
                    new WarningMessageEvent(SuitcaseKeyBuilder.BuildCloseButtonKey(_model.SuitcaseKind, canCloseCommandData)));
            }
        }

        #endregion
    }
}
