/*
 * Pairs two commands for a dialog shown when money is short. One is the subclass's buy command;
 * the other is a ConversionCommand built around it that turns crystals into money at
 * GemToCoinConversion. The view's convert and buy states come from each command's CanExecute data.
 * They are set on the first fill and again whenever the conversion command reports a change.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Base of the offers to pay the money a command lacks with crystals, at the global rate of
    /// coins per crystal. Confirming converts; lacking crystals offers to buy them. Earning closes
    /// the offer.
    /// </summary>
    public abstract class AbstractOfferConvertCrystalsDialogPresenter<TModel, TView> : AbstractConfirmDialogPresenter<TModel, TView>
        where TModel : IEntity
        where TView : IAbstractOfferConvertCrystalsDialogView
    {
        private ICommand _buyCommand;
        private ICommand _conversionCommand;

        protected AbstractOfferConvertCrystalsDialogPresenter(TView view) : base(view) { }

        /// <summary>
        /// The command whose lacking money is converted.
        /// </summary>
        protected abstract ICommand GetBuyCommand();

        /// <summary>
        /// GetBuyCommand is called after base.Initialize, so a subclass can build it from the
        /// model. The conversion command wraps that buy command, so the buy command must exist
        /// first.
        /// </summary>
        protected override void Initialize(TModel model, TView view)
        {
            base.Initialize(model, view);
            _buyCommand = GetBuyCommand();
            _conversionCommand = new ConversionCommand(_buyCommand, ItemType.Money, ItemType.Crystal,
                PlayerManager.Instance.Player.City.GlobalVariables.GemToCoinConversion, 1);
        }

        /// <summary>
        /// The conversion command is disposed before both references are cleared and before
        /// base.Uninitialize.
        /// </summary>
        protected override void Uninitialize(TModel model, TView view)
        {
            _conversionCommand.Dispose();
            _conversionCommand = null;
            _buyCommand = null;
            base.Uninitialize(model, view);
        }

        protected override void SetViewFields(TModel model)
        {
            base.SetViewFields(model);
            // The view gets each command's CommandData, not a plain bool, so it also receives the
            // command status.
            _view.SetCanConvert(_conversionCommand.CanExecute().CommandData);
            _view.SetCanBuy(_buyCommand.CanExecute().CommandData);
        }

        protected override void SubscribeEvents(TModel model, TView view)
        {
            base.SubscribeEvents(model, view);
            _conversionCommand.CanExecuteChanged += OnConversionCanExecuteChanged;
            view.EarnButtonClicked += OnEarnButtonClicked;
        }

        protected override void UnsubscribeEvents(TModel model, TView view)
        {
            _conversionCommand.CanExecuteChanged -= OnConversionCanExecuteChanged;
            view.EarnButtonClicked -= OnEarnButtonClicked;
            base.UnsubscribeEvents(model, view);
        }

        protected override void ConfirmButtonClicked()
        {
            // CanExecute is asked again on click rather than trusting the state shown. Only an OK
            // result is executed. A NotEnoughItems status raises the buy-crystals offer for the
            // same model. Any other status does nothing.
            CommandResult commandResult = _conversionCommand.CanExecute();
            if (commandResult.IsOk())
            {
                commandResult.Execute(true);
            }
            else if (commandResult.CommandData.CommandStatus == CommandStatus.NotEnoughItems)
            {
                GameEventSystem.Instance.AddEvent(new ShowOfferBuyCrystalsDialogControlEvent(_model));
            }
        }

        /// <summary>
        /// Overridden with an empty body, so the close button triggers nothing from this presenter.
        /// </summary>
        protected override void CloseButtonClicked()
        {
        }

        /// <summary>
        /// Only the conversion command is listened to. The buy state is re-queried here too, since
        /// the buy command's own changes are not subscribed.
        /// </summary>
        private void OnConversionCanExecuteChanged(CommandResult commandResult)
        {
            SetViewField(() =>
            {
                _view.SetCanConvert(commandResult.CommandData);
                _view.SetCanBuy(_buyCommand.CanExecute().CommandData);
            });
        }

        private void OnEarnButtonClicked()
        {
            // Earning money elsewhere makes the offer pointless, so the dialog is simply closed.
            CloseDialog();
        }
    }
}
