/*
 * Shows the awards a mission earned when its end dialog opens. Initialize builds a view cache list
 * that takes its awards from GetAwards and makes a visualizer view for each through the complex
 * award visualizer's shared factory. UpdateViewCache refreshes that list and SetViewFields hands
 * the views to the dialog. The close handler is attached after the base subscription, and the list
 * is destroyed before the base uninitializes.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Presenters.Awards;
using ParkingMania2.Economy.Visualization.Views.Awards;
using ParkingMania2.Visualization.Views.Dialogs;
using MissionState = ParkingMania2.Economy.Missions.MissionState;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Presenter for the end-of-mission dialog. A finished mission shows its mission and extra
    /// awards; a failed one shows none. Close only closes the dialog.
    /// </summary>
    public class MissionCompleteDialogPresenter : AbstractPresenter<IMission, IMissionCompleteDialogView>
    {
        /// <summary>
        /// Null outside the span between Initialize and Uninitialize.
        /// </summary>
        private ViewCacheList<IAward, IAbstractAwardVisualizerView> _awardViews;


        public MissionCompleteDialogPresenter(IMissionCompleteDialogView view) : base(view) { }


        protected override void Initialize(IMission model, IMissionCompleteDialogView view)
        {
            base.Initialize(model, view);
            _awardViews = new ViewCacheList<IAward, IAbstractAwardVisualizerView>(GetAwards, SetViewField, _view.SetAwardViews, null, ComplexAwardVisualizerPresenter.GetOrCreateAwardVisualizerView);
        }


        protected override void Uninitialize(IMission model, IMissionCompleteDialogView view)
        {
            // Destroyed and nulled before base.Uninitialize, while the model is still attached.
            _awardViews.DestroyViews();
            _awardViews = null;
            base.Uninitialize(model, view);
        }


        protected override void UpdateViewCache(IMission model)
        {
            _awardViews.UpdateViewsCache();
        }


        protected override void SetViewFields(IMission model)
        {
            _awardViews.SetViews();
        }


        protected override void SubscribeEvents(IMission model, IMissionCompleteDialogView view)
        {
            base.SubscribeEvents(model, view);
            view.CloseButtonClicked += OnCloseButtonClicked;
        }


        protected override void UnsubscribeEvents(IMission model, IMissionCompleteDialogView view)
        {
            view.CloseButtonClicked -= OnCloseButtonClicked;
            base.UnsubscribeEvents(model, view);
        }


        protected IEnumerable<IAward> GetAwards()
        {
            if (_model.MissionState != MissionState.Finished)
            {
                return new IAward[0];
            }
            // A finished mission always gives two entries, the mission award first and then the
            // extra award. Any other state gives an empty array, so no award views are made.
            return new[] { _model.MissionAward, _model.ExtraAward };
        }


        protected virtual void OnCloseButtonClicked()
        {
            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(_view.DialogType));
        }
    }
}
