using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Base of the dialogs that confirm a game purchase. Confirming closes the dialog and then buys
    /// when the purchase can run, so what the purchase queues comes after the close; lacking items
    /// opens the matching offer and keeps the dialog, any other refusal shows its warning.
    /// </summary>
    public abstract class AbstractConfirmPurchaseDialogPresenter<TModel, TView> : AbstractConfirmDialogPresenter<TModel, TView>
        where TModel : GamePurchase
        where TView : IAbstractConfirmPurchaseDialogView
    {
        protected AbstractConfirmPurchaseDialogPresenter(TView view) : base(view) { }

        protected override void SetViewFields(TModel model)
        {
            base.SetViewFields(model);
            _view.SetGamePurchaseId(model.Id);
            _view.SetCanPurchase(model.CanPurchase().CommandData);
            _view.SetIncomingItemCount(model.IncomingItemCount());
        }

        protected override void SubscribeEvents(TModel model, TView view)
        {
            base.SubscribeEvents(model, view);
            model.CanPurchaseChanged += OnCanPurchaseChanged;
        }

        protected override void UnsubscribeEvents(TModel model, TView view)
        {
            model.CanPurchaseChanged -= OnCanPurchaseChanged;
            base.UnsubscribeEvents(model, view);
        }

        protected override void ConfirmButtonClicked()
        {
        }

        protected override void CloseButtonClicked()
        {
        }

        protected override void OnConfirmButtonClicked()
        {
            var commandResult = _model.CanPurchase();
            var commandData = commandResult.CommandData;

            if (commandResult.IsOk())
            {
                base.OnConfirmButtonClicked();
                commandResult.Execute(true);
            }
            else if (commandData.CommandStatus == CommandStatus.NotEnoughItems)
            {
                ShowOffer(((ItemQuantityCommandData)commandData).ItemType);
            }
            else
            {
                GameEventSystem.Instance.AddEvent(new WarningMessageEvent(StoreKeyBuilder.BuildGamePurchaseButtonKey(commandData)));
            }
        }

        /// <summary>
        /// Lacking money offers to convert crystals, lacking crystals offers to buy them, and
        /// lacking cards offers cards.
        /// </summary>
        protected virtual void ShowOffer(ItemType itemType)
        {
            switch (itemType)
            {
                case ItemType.Money:
                    GameEventSystem.Instance.AddEvent(new ShowOfferConvertCrystalsDialogControlEvent(_model));
                    break;
                case ItemType.Crystal:
                    GameEventSystem.Instance.AddEvent(new ShowOfferBuyCrystalsDialogControlEvent(_model));
                    break;
                case ItemType.Cards:
                    GameEventSystem.Instance.AddEvent(new ShowOfferBuyCardsDialogControlEvent(_model));
                    break;
            }
        }

        protected virtual void OnCanPurchaseChanged(CommandResult commandResult)
        {
            SetViewField(() => _view.SetCanPurchase(commandResult.CommandData));
        }
    }
}
