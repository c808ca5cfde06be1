using System;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.MissionLogic.Campaign.Presenter
{
    /// <summary>
    /// Shows a campaign mission in its debug window row: its name and required vehicle from its
    /// mission info, whether it can start and whether it is finished.
    /// </summary>
    public class CampaignMissionMenuPresenter : AbstractPresenter<ICampaignMission, ICampaignMissionMenuView>
    {
        public CampaignMissionMenuPresenter(ICampaignMissionMenuView view) : base(view) { }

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
        }

        protected override void UnsubscribeEvents(ICampaignMission model, ICampaignMissionMenuView view)
        {
            model.Changed -= OnChanged;
            model.CanStartChanged -= OnCanStartChanged;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnChanged(object sender, EventArgs e)
        {
            SetViewFields();
        }

        protected virtual void OnCanStartChanged(CommandResult commandResult)
        {
            SetViewField(() => _view.SetCanStart(commandResult.IsOk()));
        }
    }
}
