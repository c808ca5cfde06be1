/*
 * Drives the store window by keeping five view caches: one each for suitcase, money, card and
 * in-app item purchases from the player's game store, and one for the player's purchase awards. It
 * pushes these caches and the card-generation countdown into the window view. Initialize builds
 * the caches, UpdateViewCache re-reads their sources and SetViewFields pushes the views, so a
 * refresh is cache update first, then set. Card purchase changes and award additions or removals
 * are applied as they happen through model events, and the view's notice that card purchases were
 * shown marks them as seen. Uninitialize destroys every cached view and drops the caches.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Presenters.Awards;
using ParkingMania2.Economy.Visualization.Presenters.Windows;
using ParkingMania2.Economy.Visualization.Views.Awards;
using ParkingMania2.Economy.Visualization.Views.Store;
using ParkingMania2.Economy.Visualization.Views.Windows;
using System.Collections.Generic;
using System.Linq;

namespace ParkingMania2.Economy.Visualization.Presenters.Store
{
    public class StoreWindowPresenter
        : AbstractWindowPresenter<IStoreWindowView>
        , IStoreWindowPresenter
    {
        /// <summary>
        /// Each cache pairs model items with their views; the caches exist only between Initialize
        /// and Uninitialize and are null otherwise.
        /// </summary>
        protected ViewCacheList<SuitcasePurchase, ISuitcasePurchaseStoreView> _suitcasePurchaseViews;
        protected ViewCacheList<MoneyPurchase, IMoneyPurchaseStoreView> _moneyPurchaseViews;
        protected ViewCacheList<CardPurchase, ICardPurchaseStoreView> _cardPurchaseViews;
        protected ViewCacheList<ItemsIAPGamePurchase, IItemsIAPPurchaseStoreView> _itemsIAPGamePurchaseViews;

        protected ViewCacheList<IAward, IAbstractAwardVisualizerView> _awardViews;


        public StoreWindowPresenter(IStoreWindowView view)
            : base(view)
        {
        }

        protected override void Initialize(Player model, IStoreWindowView view)
        {
            base.Initialize(model, view);

            // The providers are lambdas, so each cache update reads whatever list the game store
            // holds at that moment, not the one present at Initialize.
            _suitcasePurchaseViews = new ViewCacheList<SuitcasePurchase, ISuitcasePurchaseStoreView>(
                () => model.GameStore.SuitcasePurchases,
                SetViewField, _view.SetSuitcasePurchaseViews, null, null);

            _moneyPurchaseViews = new ViewCacheList<MoneyPurchase, IMoneyPurchaseStoreView>(
                () => model.GameStore.MoneyPurchases,
                SetViewField, _view.SetMoneyPurchaseViews, null, null);

            _cardPurchaseViews = new ViewCacheList<CardPurchase, ICardPurchaseStoreView>(
                () => model.GameStore.CardPurchases,
                SetViewField, _view.SetCardPurchaseViews, null, null);

            _itemsIAPGamePurchaseViews = new ViewCacheList<ItemsIAPGamePurchase, IItemsIAPPurchaseStoreView>(
                () => model.GameStore.IAPPurchases,
                SetViewField, _view.SetItemsIAPGamePurchaseViews, null, null);

            // Unlike the purchase caches, this cache reads its items from GetAwards and is given
            // ComplexAwardVisualizerPresenter.GetOrCreateAwardVisualizerView as its last argument
            // instead of null.
            _awardViews = new ViewCacheList<IAward, IAbstractAwardVisualizerView>(
                GetAwards,
                SetViewField,
                _view.SetAwardViews,
                null,
                ComplexAwardVisualizerPresenter.GetOrCreateAwardVisualizerView);
        }

        protected override void Uninitialize(Player model, IStoreWindowView view)
        {
            // Views are destroyed before base.Uninitialize runs, while the caches and the window
            // view are still in place.
            _suitcasePurchaseViews.DestroyViews();
            _suitcasePurchaseViews = null;

            _moneyPurchaseViews.DestroyViews();
            _moneyPurchaseViews = null;

            _cardPurchaseViews.DestroyViews();
            _cardPurchaseViews = null;

            _itemsIAPGamePurchaseViews.DestroyViews();
            _itemsIAPGamePurchaseViews = null;

            _awardViews.DestroyViews();
            _awardViews = null;

            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(Player model)
        {
            // Each cache re-reads its provider here, and SetViewFields then pushes the result, so
            // this step comes first.
            _suitcasePurchaseViews.UpdateViewsCache();
            _moneyPurchaseViews.UpdateViewsCache();
            _cardPurchaseViews.UpdateViewsCache();
            _itemsIAPGamePurchaseViews.UpdateViewsCache();
            _awardViews.UpdateViewsCache();
        }

        protected override void SetViewFields(Player model)
        {
            _suitcasePurchaseViews.SetViews();
            _moneyPurchaseViews.SetViews();
            _cardPurchaseViews.SetViews();
            _itemsIAPGamePurchaseViews.SetViews();
            _awardViews.SetViews();

            // The countdown is read straight from the store and is not cached.
            _view.SetGenerationCardPurchasesTimeRemain(model.GameStore.GenerationCardPurchasesTimeRemain);
        }

        protected override void SubscribeEvents(Player model, IStoreWindowView view)
        {
            base.SubscribeEvents(model, view);

            _model.GameStore.GenerationCardPurchasesTimeRemainChange += OnGenerationCardPurchasesTimeRemainChange;
            _model.GameStore.CardPurchasesChanged += OnCardPurchasesChanged;

            // Award changes go straight to the award cache through its AddModel and RemoveModel
            // methods.
            model.AwardAdded += _awardViews.AddModel;
            model.AwardRemoved += _awardViews.RemoveModel;

            _view.CardPurchasesShowed += OnCardPurchasesShowed;
        }

        protected override void UnsubscribeEvents(Player model, IStoreWindowView view)
        {
            _model.GameStore.GenerationCardPurchasesTimeRemainChange -= OnGenerationCardPurchasesTimeRemainChange;
            _model.GameStore.CardPurchasesChanged -= OnCardPurchasesChanged;

            // Removing these handlers builds new delegates from _awardViews, so the field must
            // still be non-null here; removal matches the added handlers because delegates with
            // the same target and method compare equal.
            model.AwardAdded -= _awardViews.AddModel;
            model.AwardRemoved -= _awardViews.RemoveModel;

            _view.CardPurchasesShowed -= OnCardPurchasesShowed;

            base.UnsubscribeEvents(model, view);
        }

        protected IEnumerable<IAward> GetAwards()
        {
            // Keeps awards of type Purchase or PurchaseOdd; ToArray takes a snapshot, so later
            // changes to the player's award list don't alter what the cache enumerates.
            return _model.Awards.Where(a => a.AwardType == AwardType.Purchase || a.AwardType == AwardType.PurchaseOdd).ToArray();
        }

        private void OnCardPurchasesChanged(List<CardPurchase> purchases)
        {
            // The passed list is ignored; the cache re-reads model.GameStore.CardPurchases through
            // its provider and refreshes only the card views, leaving the other caches untouched.
            _cardPurchaseViews.UpdateViewsCache();
            _cardPurchaseViews.SetViews();
        }

        private void OnGenerationCardPurchasesTimeRemainChange(float time)
        {
            // The event's time argument is not used; the current value is re-read from the store
            // when the view is set.
            SetViewField(() => _view.SetGenerationCardPurchasesTimeRemain(_model.GameStore.GenerationCardPurchasesTimeRemain));
        }

        private void OnCardPurchasesShowed()
        {
            // Marks the store's card purchases as seen once the view reports that it showed them.
            _model.GameStore.IsShowed = true;
        }

    }
}
