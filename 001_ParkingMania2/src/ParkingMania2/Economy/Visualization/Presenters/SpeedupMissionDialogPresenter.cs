/*
 * Presents the speedup dialog for one mission. The view's speedup state follows the mission's
 * CanSpeedup result: it is set when the fields are filled and again on each CanSpeedupChanged.
 * Both buttons end in events posted to GameEventSystem rather than direct calls, either a close
 * request for this view's DialogType, a crystal offer, or a warning.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Offers to wait for a mission or to pay for making it available now. Waiting closes the
    /// dialog; speeding up pays and closes it, or offers crystals when they are lacking.
    /// </summary>
    public class SpeedupMissionDialogPresenter : AbstractPresenter<AbstractMission, ISpeedupMissionDialogView>
    {
        public SpeedupMissionDialogPresenter(ISpeedupMissionDialogView view) : base(view) { }

        /// <summary>
        /// The dialog keeps no cached view data; every field comes straight from the mission.
        /// </summary>
        protected override void UpdateViewCache(AbstractMission model)
        {
        }

        protected override void SetViewFields(AbstractMission model)
        {
            _view.SetCanSpeedup(model.CanSpeedup().CommandData);
        }

        protected override void SubscribeEvents(AbstractMission model, ISpeedupMissionDialogView view)
        {
            base.SubscribeEvents(model, view);
            model.CanSpeedupChanged += OnCanSpeedupChanged;
            view.WaitButtonClicked += OnWaitButtonClicked;
            view.SpeedupButtonClicked += OnSpeedupButtonClicked;
        }

        protected override void UnsubscribeEvents(AbstractMission model, ISpeedupMissionDialogView view)
        {
            model.CanSpeedupChanged -= OnCanSpeedupChanged;
            view.WaitButtonClicked -= OnWaitButtonClicked;
            view.SpeedupButtonClicked -= OnSpeedupButtonClicked;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnCanSpeedupChanged(CommandResult commandResult)
        {
            SetViewField(() => _view.SetCanSpeedup(commandResult.CommandData));
        }

        protected virtual void OnWaitButtonClicked()
        {
            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(_view.DialogType));
        }

        protected virtual void OnSpeedupButtonClicked()
        {
            // The check runs again at click time, so the outcome matches the mission's state now
            // rather than the last state shown.
            var commandResult = _model.CanSpeedup();
            var commandData = commandResult.CommandData;

            // Only a successful check executes the speedup, and the dialog closes only after it
            // has run.
            if (commandResult.IsOk())
            {
                commandResult.Execute(true);
                GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(_view.DialogType));
            }
            else if (commandData.CommandStatus == CommandStatus.NotEnoughItems &&
                     ((ItemQuantityCommandData)commandData).ItemType == ItemType.Crystal)
            {
                // Lacking crystals in particular leads to the purchase offer for this mission, and
                // the dialog stays open.
                GameEventSystem.Instance.AddEvent(new ShowOfferBuyCrystalsDialogControlEvent(_model));
            }
            else
            {
                // Any other failure, including lacking a different item, posts a warning keyed by
                // the speedup button's key combined with the command data.
                GameEventSystem.Instance.AddEvent(new WarningMessageEvent(HelperKeyBuilder.BuildCommandDataKey("prefabs.dialogs.speedupMissionDialog.speedup_button", commandData)));
            }
        }
    }
}
