/*
 * Binds one campaign mission to its menu row view. SetViewFields copies the name, required
 * vehicle, start availability and finished flag. Changed refreshes every field, while
 * CanStartChanged updates only the start flag. A click rechecks CanStart, then stores the mission
 * in the shared FSM info and queues a teleport event for the player's selected vehicle.
 * Subscriptions call the base first, and unsubscriptions call it last.
 */
using System;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.MissionLogic.Campaign.Presenter
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Shows a campaign mission in its debug window row: its name and required vehicle from its
    /// mission info, whether it can start and whether it is finished. Clicking a row that can start
    /// selects its mission and starts it with the selected vehicle.
    /// </summary>
    public class CampaignMissionMenuPresenter : AbstractPresenter<ICampaignMission, ICampaignMissionMenuView>
    {
        public CampaignMissionMenuPresenter(ICampaignMissionMenuView view) : base(view) { }

        /// <summary>
        /// The row has no nested views, so there is nothing to cache.
        /// </summary>
        protected override void UpdateViewCache(ICampaignMission model)
        {
        }

        protected override void SetViewFields(ICampaignMission model)
        {
            _view.SetMissionName(model.MissionInfo.Name);
            _view.SetRequiredVehicleName(model.MissionInfo.RequiredVehicle);
            _view.SetCanStart(model.CanStart().IsOk());
            _view.SetIsFinished(model.IsFinished);
        }

        protected override void SubscribeEvents(ICampaignMission model, ICampaignMissionMenuView view)
        {
            base.SubscribeEvents(model, view);
            model.Changed += OnChanged;
            model.CanStartChanged += OnCanStartChanged;
            view.Clicked += OnClicked;
        }

        protected override void UnsubscribeEvents(ICampaignMission model, ICampaignMissionMenuView view)
        {
            model.Changed -= OnChanged;
            model.CanStartChanged -= OnCanStartChanged;
            view.Clicked -= OnClicked;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnChanged(object sender, EventArgs e)
        {
            SetViewFields();
        }

        /// <summary>
        /// Uses the result carried by the event rather than calling CanStart again.
        /// </summary>
        protected virtual void OnCanStartChanged(CommandResult commandResult)
        {
            SetViewField(() => _view.SetCanStart(commandResult.IsOk()));
        }

        protected virtual void OnClicked(ICampaignMissionMenuView view)
        {
            // Rechecked at click time, so a row whose shown state lags the model still cannot
            // start a mission that is not allowed.
            if (!_model.CanStart().IsOk())
                return;
            // The mission is stored before the event is queued, so it is already set when the
            // teleport event is handled.
            FsmHelper.FsmInfo.SelectedMissionState.Mission = _model;
            GameEventSystem.Instance.AddEvent(new TeleportToMissionControlEvent(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo, _model));
        }
    }
}
