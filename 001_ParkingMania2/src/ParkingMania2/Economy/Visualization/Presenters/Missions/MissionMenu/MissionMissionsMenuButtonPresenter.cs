/*
 * Presents one freeride mission as a button in the mission menu. SetViewFields pushes the start
 * status, display number, description key, and lock and finished flags to the view. Each model
 * event re-sends through SetViewField only the fields it affects. Clicking the button raises
 * control events for mission selection and for the tooltip dialog.
 */
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu;
using ParkingMania2.Events;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Presenters.Missions.MissionMenu
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class MissionMissionsMenuButtonPresenter : AbstractMissionsMenuButtonPresenter<IFreerideMission, IMissionMissionsMenuButtonView>,
        IMissionMissionsMenuButtonPresenter
    {
        public MissionMissionsMenuButtonPresenter(IMissionMissionsMenuButtonView view)
            : base(view)
        {
        }

        protected override void SetViewFields(IFreerideMission model)
        {
			base.SetViewFields(model);
			
			_view.SetCanStart(_model.CanStart().CommandData);
			// MissionIndex is shifted by one for display, so index 0 shows as 1.
			_view.SetMissionIndex(_model.MissionIndex + 1);
			// The IsCollection bit is masked out before the type is turned into the key, so
			// missions that differ only in that flag use the same description key.
			_view.SetMissionDescription("&missions.FreerideMissionType." + (_model.FreerideMissionType & ~FreerideMissionType.IsCollection) + "&");
			_view.SetIsLocked(_model.IsLocked);
			_view.SetIsFinished(_model.IsFinished);
        }

        /// <summary>
        /// Each subscription here has a matching removal in UnsubscribeEvents, so adding a handler
        /// in one requires removing it in the other.
        /// </summary>
        protected override void SubscribeEvents(IFreerideMission model, IMissionMissionsMenuButtonView view)
        {
            base.SubscribeEvents(model, view);

            _model.CanStartChanged += OnCanStartChanged;
            _model.IsSelectedChanged += OnIsSelectedChanged;
            _model.IsShowedChanged += OnIsShowedChanged;
            _model.ParentMissionSwitched += OnParentMissionSwitched;
            _model.IsLockedChanged += OnIsLockedChanged;
            _model.MissionFinished += OnMissionFinished;
        }

        protected override void UnsubscribeEvents(IFreerideMission model, IMissionMissionsMenuButtonView view)
        {
            _model.CanStartChanged -= OnCanStartChanged;
            _model.IsSelectedChanged -= OnIsSelectedChanged;
            _model.IsShowedChanged -= OnIsShowedChanged;
            _model.ParentMissionSwitched -= OnParentMissionSwitched;
            _model.IsLockedChanged -= OnIsLockedChanged;
            _model.MissionFinished -= OnMissionFinished;

            base.UnsubscribeEvents(model, view);
        }

		protected override bool GetIsSelected()
        {
            return _model.IsSelected;
        }

		/// <summary>
		/// The notification stays on until the mission has been shown.
		/// </summary>
		protected override bool GetNotificationActive()
        {
			return !_model.IsShowed;
        }

        protected override ulong GetNotificationCount()
        {
            return 0;
        }

        /// <summary>
        /// Gets or creates the tooltip view for this mission and anchors it to this button's view
        /// before returning it.
        /// </summary>
        protected IMissionMenuTooltipDialogView GetOrCreateaMissionMenuTooltipVisualizerView(IFreerideMission mission)
        {
            IMissionMenuTooltipDialogView missionMenuTooltipVisualizerView = ViewFactory.GetOrCreateView<IEntity, IMissionMenuTooltipDialogView>(mission);
            missionMenuTooltipVisualizerView.SetTarget(_view);
            return missionMenuTooltipVisualizerView;
        }
        
        #region Event Handlers
        protected virtual void OnCanStartChanged(CommandResult commandResult)
        {
            SetViewField(() => _view.SetCanStart(_model.CanStart().CommandData));
        }

        protected virtual void OnIsSelectedChanged(IMission mission, bool isSelected)
        {
            SetViewField(() => _view.SetIsSelected(GetIsSelected()));
        }

		/// <summary>
		/// The shown state only drives the notification badge, so only that content is re-sent.
		/// </summary>
		protected virtual void OnIsShowedChanged(bool isShowed)
        {
            SetViewField(() => _view.SetNotificationContent(GetNotificationActive(), GetNotificationCount()));
        }

        /// <summary>
        /// Switching the parent mission can change the index and type, so both are re-sent using
        /// the same formatting as SetViewFields.
        /// </summary>
        protected virtual void OnParentMissionSwitched(IMission mission, IMission mission1)
        {
            SetViewField(() =>
		    {
            	_view.SetMissionIndex(_model.MissionIndex + 1);
            	_view.SetMissionDescription("&missions.FreerideMissionType." + (_model.FreerideMissionType & ~FreerideMissionType.IsCollection) + "&");
            });
        }

        protected virtual void OnIsLockedChanged(bool isLocked)
        {
            SetViewField(() => _view.SetIsLocked(_model.IsLocked));
        }

        protected virtual void OnMissionFinished(IMission mission, bool completed)
        {
			SetViewField(() => _view.SetIsFinished(_model.IsFinished));
        }
        #endregion

        #region AbstractViewHandler
        protected override void OnIsActiveChanged(bool isActive)
        {
            base.OnIsActiveChanged(isActive);
        }

        /// <summary>
        /// Only an unlocked mission is selected, but the tooltip event is raised on every click, so
        /// a locked mission still shows its tooltip.
        /// </summary>
        protected override void OnSelectButtonClicked()
        {
            if(!_model.IsLocked)
            {               
                GameEventSystem.Instance.AddEvent(new Core.Fsm.MissionSelectedControlEvent(_model));
            }

            GameEventSystem.Instance.AddEvent(new Core.Fsm.ShowMissionMenuTooltipDialogControlEvent(_model));
        }
        #endregion
    }
}
