/*
 * Shows a mission's remaining time. The value is set with the other fields and set again on every
 * MissionTimeChanged event from the mission.
 */
using System;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Shows the time left to a mission, refreshed as the mission's time passes.
    /// </summary>
    public class MissionInfoTimerPresenter : AbstractPresenter<IMission, IMissionInfoTimerView>
    {
        public MissionInfoTimerPresenter(IMissionInfoTimerView view) : base(view)
        {
        }

        protected override void UpdateViewCache(IMission model)
        {
        }

        protected override void SetViewFields(IMission model)
        {
            // Reads RemainTime straight from the mission; nothing is cached.
            _view.SetRemainTime(model.RemainTime);
        }

        protected override void SubscribeEvents(IMission model, IMissionInfoTimerView view)
        {
            base.SubscribeEvents(model, view);
            model.MissionTimeChanged += OnMissionTimeChanged;
        }

        protected override void UnsubscribeEvents(IMission model, IMissionInfoTimerView view)
        {
            model.MissionTimeChanged -= OnMissionTimeChanged;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnMissionTimeChanged(object sender, EventArgs eventArgs)
        {
            // Every time change rebuilds all fields, which here is just the remaining time.
            SetViewFields();
        }
    }
}
