/*
 * Presents a daily mission item counter. SetViewFields first sends the fixed vehicle kind, item
 * type and required count, then the counter values. Each Changed event afterwards sends only the
 * counter values again, wrapped in SetViewField.
 */
using System;
using ParkingMania2.Economy.Missions.Daily;
using ParkingMania2.Economy.Visualization.Views;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Shows the progress of a job that counts gained items. Counts gained while the view is
    /// shown are set as changes, the first values at once.
    /// </summary>
    public class DailyMissionItemCounterProgressPresenter : AbstractPresenter<DailyMissionItemCounter, IDailyMissionItemCounterProgressView>
    {
        public DailyMissionItemCounterProgressPresenter(IDailyMissionItemCounterProgressView view)
            : base(view)
        {
        }

        protected override void UpdateViewCache(DailyMissionItemCounter model)
        {
        }

        protected override void SetViewFields(DailyMissionItemCounter model)
        {
            _view.SetVehicleKind(model.VehicleKind);
            _view.SetRequiredItemType(model.RequiredItemType);
            _view.SetRequiredCount(model.RequiredCount);
            SetCounterFields(model, true);
        }

        /// <summary>
        /// Changed is attached after the base subscription and removed before the base
        /// unsubscription.
        /// </summary>
        protected override void SubscribeEvents(DailyMissionItemCounter model, IDailyMissionItemCounterProgressView view)
        {
            base.SubscribeEvents(model, view);
            model.Changed += OnChanged;
        }

        protected override void UnsubscribeEvents(DailyMissionItemCounter model, IDailyMissionItemCounterProgressView view)
        {
            model.Changed -= OnChanged;
            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// CompletedCount is cast to float so the division is not integer division: 3 of 5 gives
        /// 0.6 instead of 0. Clamp01 caps the bar at 1 when the count passes the target, so 7 of 5
        /// also gives 1. IsCompleted takes no immediate flag.
        /// </summary>
        protected virtual void SetCounterFields(DailyMissionItemCounter model, bool immediate)
        {
            _view.SetCurrentCount(model.CompletedCount, immediate);
            _view.SetCounterProgress(Mathf.Clamp01((float)model.CompletedCount / model.RequiredCount), immediate);
            _view.SetIsCompleted(model.IsComplete);
        }

        protected virtual void OnChanged(object sender, EventArgs e)
        {
            SetViewField(() => SetCounterFields(_model, false));
        }
    }
}
