/*
 * Dialog state for confirming a store purchase. ProcessEvent records whether the latest event was
 * an in-app purchase show event. CreateView checks that record first, then the model's type, to
 * pick one of four views.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Confirmation of a store purchase; the dialog follows the kind of purchase, and an in-app
    /// purchase opens in the view state its show event names.
    /// </summary>
    public class ConfirmPurchaseDialogState : DialogState
    {
        private IAPPurchaseDialogViewState? _iapViewState;

        public ConfirmPurchaseDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.ConfirmPurchase, canProcessReturn, nestedFsm)
        {
        }

        public override void ProcessEvent(IControlEvent controlEvent)
        {
            ShowConfirmIAPPurchaseDialogControlEvent iapEvent = controlEvent as ShowConfirmIAPPurchaseDialogControlEvent;
            // Every event overwrites the field, so any event other than an in-app show event
            // clears an earlier in-app view state.
            _iapViewState = iapEvent != null ? iapEvent.ViewState : (IAPPurchaseDialogViewState?)null;
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            // An in-app view state wins over the model checks, whatever type the model is.
            if (_iapViewState.HasValue)
            {
                IItemsIapPurchaseDialogView view = ViewFactory.GetOrCreateView<IEntity, IItemsIapPurchaseDialogView>(model);
                if (view != null)
                    view.SetViewState(_iapViewState.Value);
                return view;
            }
            if (model is CardPurchase)
                return ViewFactory.GetOrCreateView<IEntity, ICardPurchaseDialogView>(model);
            if (model is MoneyPurchase)
                return ViewFactory.GetOrCreateView<IEntity, IMoneyPurchaseDialogView>(model);
            // Any model that is neither a CardPurchase nor a MoneyPurchase, null included, gets
            // the suitcase view.
            return ViewFactory.GetOrCreateView<IEntity, ISuitcasePurchaseDialogView>(model);
        }
    }
}
