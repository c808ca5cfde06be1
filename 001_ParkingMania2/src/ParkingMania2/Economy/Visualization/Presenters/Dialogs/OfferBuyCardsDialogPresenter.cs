using System.Linq;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Offer of the cards a vehicle (a locked category's vehicle) or an upgrade category lacks.
    /// Buying is possible while the store sells its card; confirming or the shop button opens the
    /// store's cards. Earning closes the offer.
    /// </summary>
    public class OfferBuyCardsDialogPresenter : AbstractConfirmDialogPresenter<IEntity, IAbstractOfferBuyCardsDialogView>
    {
        public OfferBuyCardsDialogPresenter(IAbstractOfferBuyCardsDialogView view) : base(view) { }

        protected override void SetViewFields(IEntity model)
        {
            base.SetViewFields(model);
            _view.SetCardType(model is VehicleSaleInfo ? CardType.Vehicle : CardType.VehicleUpgrade);
            _view.SetCanBuy(GetCanBuyCommandData());
        }

        protected override void SubscribeEvents(IEntity model, IAbstractOfferBuyCardsDialogView view)
        {
            base.SubscribeEvents(model, view);
            view.GoToShopButton.ButtonClicked += OnGoToShopButtonClicked;
            view.EarnButton.ButtonClicked += CloseDialog;
        }

        protected override void UnsubscribeEvents(IEntity model, IAbstractOfferBuyCardsDialogView view)
        {
            view.GoToShopButton.ButtonClicked -= OnGoToShopButtonClicked;
            view.EarnButton.ButtonClicked -= CloseDialog;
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
        /// The store's card purchase of this vehicle's or category's card decides; a card the
        /// store doesn't sell can't be bought.
        /// </summary>
        private ICommandData GetCanBuyCommandData()
        {
            CardPurchase cardPurchase = PlayerManager.Instance.Player.GameStore.CardPurchases.FirstOrDefault(p =>
                p.Card is VehicleCard && ((VehicleCard)p.Card).Vehicle == (object)_model ||
                p.Card is VehicleUpgradeCard && ((VehicleUpgradeCard)p.Card).UpgradeCategory == (object)_model);
            return cardPurchase != null ? cardPurchase.CanPurchase().CommandData : CommandData.GetData(CommandStatus.Error);
        }

        private void OnGoToShopButtonClicked()
        {
            CloseDialog();
            ConfirmButtonClicked();
        }
    }
}
