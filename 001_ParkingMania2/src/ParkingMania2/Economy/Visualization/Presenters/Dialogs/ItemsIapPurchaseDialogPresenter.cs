/*
 * Presents the confirm dialog for an in-app purchase with real money. SetViewFields adds the
 * title, description and price to the base fields. The purchase's completed and failed events stay
 * hooked while the presenter is subscribed, and both reset the view's state. The confirm override
 * starts the transaction only when CanPurchase returns an ok command.
 */
using ParkingMania2.Economy.Store;
using ParkingMania2.Engine.IAP;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Confirms a real-money purchase. Confirming starts the store transaction and the dialog waits
    /// in WaitTransaction; it closes when the purchase completes and leaves the wait when it fails.
    /// </summary>
    public class ItemsIapPurchaseDialogPresenter : AbstractConfirmPurchaseDialogPresenter<ItemsIAPGamePurchase, IItemsIapPurchaseDialogView>
    {
        public ItemsIapPurchaseDialogPresenter(IItemsIapPurchaseDialogView view) : base(view) { }

        protected override void SetViewFields(ItemsIAPGamePurchase model)
        {
            base.SetViewFields(model);
            _view.SetTitle(model.Title);
            _view.SetDescription(model.Description);
            _view.SetPrice(model.Price);
        }

        protected override void SubscribeEvents(ItemsIAPGamePurchase model, IItemsIapPurchaseDialogView view)
        {
            base.SubscribeEvents(model, view);
            model.PurchaseCompleted += OnPurchaseCompleted;
            model.PurchaseFailed += OnPurchaseFailed;
        }

        protected override void UnsubscribeEvents(ItemsIAPGamePurchase model, IItemsIapPurchaseDialogView view)
        {
            model.PurchaseCompleted -= OnPurchaseCompleted;
            model.PurchaseFailed -= OnPurchaseFailed;
            base.UnsubscribeEvents(model, view);
        }

        protected override void OnConfirmButtonClicked()
        {
            // When the command is not ok, the click does nothing and the dialog stays open as it
            // is.
            var commandResult = _model.CanPurchase();
            if (commandResult.IsOk())
            {
                // The wait state is set before Execute, so a result raised during Execute finds
                // the view already waiting and can reset it.
                _view.SetViewState(IAPPurchaseDialogViewState.WaitTransaction);
                commandResult.Execute(true);
            }
        }

        protected virtual void OnPurchaseCompleted(IGamePurchase gamePurchase)
        {
            _view.SetViewState(IAPPurchaseDialogViewState.None);
            CloseDialog();
        }

        protected virtual void OnPurchaseFailed(IGamePurchase gamePurchase, PurchaseResult result)
        {
            // A failure only clears the wait state. The dialog stays open for another try, and the
            // result is not shown here.
            _view.SetViewState(IAPPurchaseDialogViewState.None);
        }
    }
}
