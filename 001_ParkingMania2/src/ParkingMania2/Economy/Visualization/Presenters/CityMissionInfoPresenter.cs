/*
 * Keeps two parallel view lists, timers and awards, over the same source: the city's missions that
 * report IsActive. The view receives them as one sequence in SetViewFields. Mission start and
 * finish refresh both caches and then send the combined sequence again, so a finished mission's
 * timer and award views disappear together.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Gives the city's mission info view a timer and an award view for each running mission of
    /// the city (a mission of its packs or the job mission). The views follow the missions as they
    /// start and finish.
    /// </summary>
    public class CityMissionInfoPresenter : AbstractPresenter<City, ICityMissionInfoView>
    {
        /// <summary>
        /// Both lists draw on GetActiveMissions, so with N active missions each holds N views.
        /// </summary>
        protected ViewCacheList<IMission, IMissionInfoTimerView> _timerViews;
        protected ViewCacheList<IMission, IMissionInfoAwardView> _awardViews;

        public CityMissionInfoPresenter(ICityMissionInfoView view) : base(view)
        {
        }

        protected override void Initialize(City model, ICityMissionInfoView view)
        {
            base.Initialize(model, view);

            // These lists get only a source and SetViewField; the views are not sent by the lists
            // but combined in SetViewFields.
            _timerViews = new ViewCacheList<IMission, IMissionInfoTimerView>(GetActiveMissions, SetViewField);
            _awardViews = new ViewCacheList<IMission, IMissionInfoAwardView>(GetActiveMissions, SetViewField);
        }

        protected override void Uninitialize(City model, ICityMissionInfoView view)
        {
            _timerViews.DestroyViews();
            _timerViews = null;

            _awardViews.DestroyViews();
            _awardViews = null;

            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(City model)
        {
            _timerViews.UpdateViewsCache();
            _awardViews.UpdateViewsCache();
        }

        protected override void SetViewFields(City model)
        {
            // All timer views come first, then all award views: with active missions A and B the
            // view gets timer A, timer B, award A, award B.
            _view.SetMissionInfoViews(_timerViews.ViewList.Cast<IMissionInfoView>().Concat(_awardViews.ViewList));
        }

        protected override void SubscribeEvents(City model, ICityMissionInfoView view)
        {
            base.SubscribeEvents(model, view);

            // Both events are handled because either one changes which missions are active.
            model.MissionStarted += OnMissionStarted;
            model.MissionFinished += OnMissionFinished;
        }

        protected override void UnsubscribeEvents(City model, ICityMissionInfoView view)
        {
            model.MissionStarted -= OnMissionStarted;
            model.MissionFinished -= OnMissionFinished;

            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// The IsActive filter runs when the list enumerates the result, so it reflects mission
        /// state at refresh time. The job mission is included only when it is not null.
        /// </summary>
        protected IEnumerable<IMission> GetActiveMissions()
        {
            IEnumerable<IMission> missions = _model.GetMissionPacks().SelectMany(pack => pack.Missions);
            IMission jobMission = _model.JobMissionContainer.Mission;
            if (jobMission != null)
            {
                missions = missions.Concat(new[] { jobMission });
            }
            return missions.Where(mission => mission.IsActive);
        }

        protected virtual void UpdateMissionInfoViews()
        {
            // Caches are refreshed before the combined sequence is sent, inside one SetViewField
            // call.
            SetViewField(() =>
                         {
                             UpdateViewCache(_model);
                             SetViewFields(_model);
                         });
        }

        protected virtual void OnMissionStarted(IMission mission)
        {
            UpdateMissionInfoViews();
        }

        protected virtual void OnMissionFinished(IMission mission, bool completed)
        {
            UpdateMissionInfoViews();
        }
    }
}
