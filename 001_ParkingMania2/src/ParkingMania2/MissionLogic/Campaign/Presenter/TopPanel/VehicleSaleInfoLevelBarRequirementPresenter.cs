/*
 * Shows how many more component upgrades the currently selected mission requires for this vehicle,
 * as a count and as a fraction of the vehicle's maximum upgraded count. The numbers combine the
 * mission's requirement with the model's upgraded count, and are recomputed when the selected
 * mission changes or a component level changes. Because it listens to the shared FsmHelper mission
 * state, that subscription has to be removed in UnsubscribeEvents.
 */
using System;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel
{
    public class VehicleSaleInfoLevelBarRequirementPresenter
        : AbstractVehicleSaleInfoLevelBarPresenter<VehicleSaleInfo, IVehicleSaleInfoLevelBarRequirementView>,
          IVehicleSaleInfoLevelBarRequirementPresenter
    {
        public VehicleSaleInfoLevelBarRequirementPresenter(IVehicleSaleInfoLevelBarRequirementView view)
            : base(view)
        {
        }

        protected override void SetViewFields(VehicleSaleInfo model)
        {
            base.SetViewFields(model);
            _view.SetRemainUpgradeComponentCount(GetRemainUpgradeComponentCount());
            // Example: 2 remaining out of a maximum of 10 gives 0.2. The float cast avoids integer
            // division, which would give 0; a maximum of 0 yields infinity or NaN rather than an
            // exception.
            _view.SetRemainLevelProgress(GetRemainUpgradeComponentCount() / (float)_model.GetComponentMaxUpgradedCount());
        }

        protected override void SubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoLevelBarRequirementView view)
        {
            base.SubscribeEvents(model, view);
            // The selected mission lives outside this model, so mission changes arrive from the
            // FSM state, not from VehicleSaleInfo.
            FsmHelper.FsmInfo.SelectedMissionState.MissionChanged += OnSelectedMissionChanged;
        }

        protected override void UnsubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoLevelBarRequirementView view)
        {
            FsmHelper.FsmInfo.SelectedMissionState.MissionChanged -= OnSelectedMissionChanged;
            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// Required minus already upgraded, clamped at 0. Example: required 5, upgraded 3 gives 2;
        /// upgraded 7 gives -2, clamped to 0. With no mission selected it returns 0.
        /// </summary>
        private int GetRemainUpgradeComponentCount()
        {
            var mission = FsmHelper.FsmInfo.SelectedMissionState.Mission;
            return mission != null
                       ? Math.Max(0, (int)mission.GetRequiredVehicleComponentUpgradedCount() - _model.GetComponentUpgradedCount())
                       : 0;
        }

        /// <summary>
        /// Both values depend on the mission, so both are refreshed; the event arguments are
        /// ignored and the current mission is read again.
        /// </summary>
        protected virtual void OnSelectedMissionChanged(IMission mission, IMission mission1)
        {
            SetViewField(() =>
                             {
                                 _view.SetRemainUpgradeComponentCount(GetRemainUpgradeComponentCount());
                                 _view.SetRemainLevelProgress(GetRemainUpgradeComponentCount() /
                                                              (float)_model.GetComponentMaxUpgradedCount());
                             });
        }

        /// <summary>
        /// Base handling runs first, then the mission-based figures are refreshed, since the
        /// upgraded count may have changed.
        /// </summary>
        protected override void OnVehicleComponentLevelChanged(int currentLevelIndex)
        {
            base.OnVehicleComponentLevelChanged(currentLevelIndex);
            SetViewField(() =>
                             {
                                 _view.SetRemainUpgradeComponentCount(GetRemainUpgradeComponentCount());
                                 _view.SetRemainLevelProgress(GetRemainUpgradeComponentCount() /
                                                              (float)_model.GetComponentMaxUpgradedCount());
                             });
        }
    }
}
