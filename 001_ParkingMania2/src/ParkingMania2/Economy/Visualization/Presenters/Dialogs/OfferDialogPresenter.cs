using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Windows;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Offer of the lacking money or crystals: confirming opens the store's money page or its
    /// crystal purchases.
    /// </summary>
    public class OfferDialogPresenter : AbstractConfirmDialogPresenter<IEntity, IAbstractOfferDialogView>
    {
        public OfferDialogPresenter(IAbstractOfferDialogView view) : base(view) { }

        protected override void ConfirmButtonClicked()
        {
            GameEventSystem.Instance.AddEvent(new StoreButtonClickEvent(
                _view.DialogType == DialogType.OfferBuyMoney ? StoreViewState.Money : StoreViewState.IAP));
        }

        protected override void CloseButtonClicked()
        {
        }
    }
}
