namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;
    using ParkingMania2.Economy.Store;
    using ParkingMania2.Economy.Visualization.Views.Dialogs;

    /// <summary>
    /// Confirmation of an in-app purchase; it opens in the purchase confirmation dialog.
    /// </summary>
    public class ShowConfirmIAPPurchaseDialogControlEvent : ShowDialogControlEvent
    {
        public readonly IAPPurchaseDialogViewState ViewState;

        public ShowConfirmIAPPurchaseDialogControlEvent(GamePurchase model, IAPPurchaseDialogViewState viewState) : base(DialogType.ConfirmPurchase, model)
        {
            ViewState = viewState;
        }
    }
}
