/*
 * Extends the suitcase dialog by splitting cards into free cards and award cards that are unlocked
 * by watching a video ad. The first FreeCardCount views go to the regular card area and the rest
 * to the award area, and the advertisement button stays active while some cards remain locked.
 * Changes to the cards, the free count or ad readiness each refresh the ad state. Selecting a
 * locked card starts the ad flow instead of the base apply logic.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Suitcases;
using ParkingMania2.Engine;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using UniRx;

namespace ParkingMania2.Economy.Visualization.Presenters.Suitcases
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class StoreSuitcaseDialogPresenter : AbstractSuitcaseDialogPresenter<Suitcase, IStoreSuitcaseDialogView>
    {
        public StoreSuitcaseDialogPresenter(IStoreSuitcaseDialogView view) : base(view)
        {
        }

        protected override void SetViewFields(Suitcase model)
        {
            base.SetViewFields(model);

            _view.SetCanShowAdvertisementCommandData(GetCanShowAdvertisementCommandData());
            _view.SetAdvertisementButtonActive(GetAdvertisementButtonActive());
        }

        protected override void SubscribeEvents(Suitcase model, IStoreSuitcaseDialogView view)
        {
            base.SubscribeEvents(model, view);

            _view.AdvertisementButton.ButtonClicked += OnWatchAdButtonClicked;
        }

        protected override void UnsubscribeEvents(Suitcase model, IStoreSuitcaseDialogView view)
        {
            _view.AdvertisementButton.ButtonClicked -= OnWatchAdButtonClicked;

            base.UnsubscribeEvents(model, view);
        }

        protected override void SetCardViews(List<IAbstractCardView> views)
        {
            // For example, with five views and FreeCardCount 2, views 0 and 1 go to the card area
            // and views 2 to 4 to the award area. A count at or above the list length puts every
            // view in the card area.
            _view.SetCardViews(views.Take(_model.FreeCardCount));
            _view.SetAwardCardViews(views.Skip(_model.FreeCardCount));
        }

        protected virtual bool GetAdvertisementButtonActive()
        {
            // The button is active only while at least one card is still locked.
            return _model.CardCount > _model.FreeCardCount;
        }

        protected override void OnCardsChanged(List<ICard> cards)
        {
            base.OnCardsChanged(cards);

            SetViewField(() =>
            {
                _view.SetCanShowAdvertisementCommandData(GetCanShowAdvertisementCommandData());
                _view.SetAdvertisementButtonActive(GetAdvertisementButtonActive());
            });
        }

        protected override void OnFreeCardCountChanged()
        {
            base.OnFreeCardCountChanged();

            SetViewField(() =>
            {
                // The views are split again with the new free count so cards move between the two
                // areas. Close, apply and ad states are recomputed because each of them depends on
                // the count.
                _cardViews.SetViews();

                _view.SetCanClose(GetCanClose());
                _view.SetCanApplyCards(GetCanApplyCardsCommandData());
                _view.SetCanShowAdvertisementCommandData(GetCanShowAdvertisementCommandData());
                _view.SetAdvertisementButtonActive(GetAdvertisementButtonActive());
            });
        }

        protected override void OnAdvertisementsIsReadyChanged(bool isReady)
        {
            base.OnAdvertisementsIsReadyChanged(isReady);

            SetViewField(() =>
            {
                _view.SetCanShowAdvertisementCommandData(GetCanShowAdvertisementCommandData());
            });
        }

        protected override void OnCardViewSelected(IAbstractCardView cardView)
        {
            var cards = GetCards().ToList();
            var selectedCardIndex = cards.FindIndex(card => { return CompareCardViewModel(card, cardView); });
            // An index below the free count goes through the base selection logic; locked cards
            // start the ad flow instead. An index of -1 for an unmatched view is also below any
            // non-negative count, so it goes to the base logic.
            if (selectedCardIndex < _model.FreeCardCount)
            {
                base.OnCardViewSelected(cardView);
            }
            else
            {
                OnWatchAdButtonClicked();
            }
        }

        protected virtual void OnWatchAdButtonClicked()
        {
            var commandData = GetCanShowAdvertisementCommandData();
            if (commandData.IsOk())
            {
                AdvertisementsManager.Instance.ShowVideoAds()
                    .Where(r => r == AdsShowResult.Finished || r == AdsShowResult.Skipped)
                    .Subscribe(r =>
                    {
                        // A finished or skipped ad unlocks every card at once by raising the free
                        // count to CardCount, unlike the base selection flow, which adds one free
                        // card per ad.
                        _model.SetFreeCardCount(_model.CardCount);
                    });
            }
            else
            {
                GameEventSystem.Instance.AddEvent(
                    new WarningMessageEvent(SuitcaseKeyBuilder.BuildStoreSuitcaseGetRewardWatchAdButtonKey(commandData)));
            }
        }
    }
}
