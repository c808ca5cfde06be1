/*
 * Declares the store window: it takes the item views for suitcases, money, cards and in-app
 * purchases plus award views, switches between these sections by StoreViewState with an optional
 * immediate change, and shows the time left in card generation.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Awards;
using ParkingMania2.Economy.Visualization.Views.Store;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public interface IStoreWindowView : IAbstractWindowView, IAndroidBackButtonProcessView
    {
        /// <summary>
        /// Raised from the view when the card purchases have been shown.
        /// </summary>
        event System.Action CardPurchasesShowed;

        void SetGenerationCardPurchasesTimeRemain(float time);

        void SetSuitcasePurchaseViews(IEnumerable<ISuitcasePurchaseStoreView> views);

        void SetMoneyPurchaseViews(IEnumerable<IMoneyPurchaseStoreView> views);

        void SetCardPurchaseViews(IEnumerable<ICardPurchaseStoreView> views);

        void SetItemsIAPGamePurchaseViews(IEnumerable<IItemsIAPPurchaseStoreView> views);

        void SetAwardViews(IEnumerable<IAbstractAwardVisualizerView> views);

        void SetViewState(StoreViewState state, bool immediate);

        void SetCardPurchasesIsShowed(bool isShowed);
    }
}
