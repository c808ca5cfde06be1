/*
 * Store entry for buying cards. It binds a CardPurchaseStorePresenter and accepts a card view from
 * it, parenting that view under the card root so the card shows inside the store item. Purchase
 * clicks and the required-item widget come from the shared store base.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Store;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Store
{
    public class CardPurchaseStoreView : AbstractGamePurchaseStoreView, ICardPurchaseStoreView
    {
        #region ICardPurchaseStoreView

        [SerializeField]
        private Transform _cardViewRoot;

        [SerializeField]
        private Transform _cardUpgradableViewRoot;

        private CardPurchaseStoreViewState _state;

        #endregion

        #region AbstractGamePurchaseStoreView

        protected override IEntityPresenter CreatePresenter()
        {
            return new CardPurchaseStorePresenter(this);
        }

        #endregion

        public void SetCardView(IAbstractCardView view)
        {
            // The card view is found through its AbstractView component and placed under
            // _cardViewRoot with false as AddChild's last argument.
            UGUITools.AddChild(_cardViewRoot, view.ToAbstractView().transform, false);
        }
    }
}
