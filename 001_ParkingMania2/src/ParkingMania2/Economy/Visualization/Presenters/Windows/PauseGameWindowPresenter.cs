/*
 * Runs the pause window: it keeps a view for each mission pack in the city in step with pack
 * changes, and chooses which dialog to start while the pause FSM is in its empty dialog state.
 * TryShowDesiredDialog runs when the window becomes active and when that empty state activates. It
 * starts at most one of these, in this order: applying pending non-daily awards, a mission pack
 * complete dialog, a level-up dialog, or the mission menu tooltip. It then tries tutorials. Events
 * from awards, packs, the campaign, the city and tutorials re-run parts of this chain, and dialogs
 * start by raising control events on GameEventSystem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Visualization.Presenters.Windows
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class PauseGameWindowPresenter : AbstractWindowPresenter<IPauseGameWindowView>, IPauseGameWindowPresenter
    {
        /// <summary>
        /// Maps each mission pack to its menu view. Initialize builds it from City.GetMissionPacks,
        /// with SetViewField filling each view and the view's SetMissionPackMissionMenuViews
        /// receiving the list.
        /// </summary>
        protected ViewCacheList<IMissionPack, IMissionPackMissionsMenuView> _missionPackMissionMenuViews;

        /// <summary>
        /// Can start MissionMenuTooltipDialog
        /// </summary>
        protected bool _canStartMissionMenuTooltipDialog = true;
        
        
        public PauseGameWindowPresenter(IPauseGameWindowView view) : base(view)
        {
        }
        
        
        protected override void Initialize(Player model, IPauseGameWindowView view)
        {
            base.Initialize(model, view);

            // Built after base.Initialize because the delegates read _model and _view.
            _missionPackMissionMenuViews = new ViewCacheList<IMissionPack, IMissionPackMissionsMenuView>(
                _model.City.GetMissionPacks,
                SetViewField,
                _view.SetMissionPackMissionMenuViews);
        }

        protected override void Uninitialize(Player model, IPauseGameWindowView view)
        {
            // Views are destroyed before the cache reference is dropped, so the view is not left
            // holding them.
            _missionPackMissionMenuViews.DestroyViews();
            _missionPackMissionMenuViews = null;

            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(Player model)
        {
            _missionPackMissionMenuViews.UpdateViewsCache();
        }

        protected override void SetViewFields(Player model)
        {
            _missionPackMissionMenuViews.SetViews();
        }

        protected override void SubscribeEvents(Player model, IPauseGameWindowView view)
        {
            base.SubscribeEvents(model, view);
            
            FsmHelper.FsmInfo.GamePauseDialogEmptyState.OnActivate += OnGameDialogEmptyStateActivate;
            FsmHelper.FsmInfo.MissionMenuTooltipDialogState.OnActivate += OnMissionMenuTooltipDialogStateActivate;
            FsmHelper.FsmInfo.GoToGarageUpgradesDialogState.OnActivate += OnGoToGarageUpgradesDialogStateOnActivate;

            model.AwardAdded += OnAwardAdded;
            model.Campaign.Changed += OnCampaignChanged;
            model.City.Changed += OnCityChanged;
            // The cache's own AddModel and RemoveModel handle these events, so pack views are
            // added or removed as the city's packs change.
            model.City.MissionPackAdded += _missionPackMissionMenuViews.AddModel;
            model.City.MissionPackRemoved += _missionPackMissionMenuViews.RemoveModel;
            model.City.SelectedMissionPackChanged += OnSelectedMissionPackChanged;
            model.TutorialCompleted += OnTutorialCompleted;
            // Packs present now get their CanCompleteChanged handler in the loop below, and packs
            // added later get it through OnMissionPackAdded. Every current pack therefore reports
            // completion readiness.
            model.City.MissionPackAdded += OnMissionPackAdded;
            model.City.MissionPackRemoved += OnMissionPackRemoved;
            foreach (IMissionPack missionPack in _model.City.GetMissionPacks())
            {
                missionPack.CanCompleteChanged += OnMissionPackCanCompleteChanged;
            }
        }
        
        protected override void UnsubscribeEvents(Player model, IPauseGameWindowView view)
        {
            FsmHelper.FsmInfo.GamePauseDialogEmptyState.OnActivate -= OnGameDialogEmptyStateActivate;
            FsmHelper.FsmInfo.MissionMenuTooltipDialogState.OnActivate -= OnMissionMenuTooltipDialogStateActivate;
            FsmHelper.FsmInfo.GoToGarageUpgradesDialogState.OnActivate -= OnGoToGarageUpgradesDialogStateOnActivate;

            model.AwardAdded -= OnAwardAdded;
            model.Campaign.Changed -= OnCampaignChanged;
            model.City.Changed -= OnCityChanged;
            model.City.MissionPackAdded -= _missionPackMissionMenuViews.AddModel;
            model.City.MissionPackRemoved -= _missionPackMissionMenuViews.RemoveModel;
            model.City.SelectedMissionPackChanged -= OnSelectedMissionPackChanged;
            model.TutorialCompleted -= OnTutorialCompleted;
            model.City.MissionPackAdded -= OnMissionPackAdded;
            model.City.MissionPackRemoved -= OnMissionPackRemoved;
            // Mirrors the subscription loop so that no current pack keeps a handler on this
            // presenter.
            foreach (IMissionPack missionPack in _model.City.GetMissionPacks())
            {
                missionPack.CanCompleteChanged -= OnMissionPackCanCompleteChanged;
            }

            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// Only the first branch whose check passes runs, but TryStartTutorial runs in every case.
        /// </summary>
        protected void TryShowDesiredDialog()
        {
            if (CanAutoApplyAwards())
            {
                AutoApplyAwards();
            }
            else if (CanStartMissionPackCompleteDialog())
            {
                StartMissionPackCompleteDialog();
            }
            else if (CanStartLevelUpDialog())
            {
                StartLevelUpDialog();
            }
            else if (CanStartMissionMenuTooltipDialog())
            {
                // The flag is cleared before the show check, so the tooltip is considered at most
                // once per activation. OnIsActiveChanged sets it again when the window goes
                // inactive.
                _canStartMissionMenuTooltipDialog = false;

                if (CanShowMissionMenuTooltipDialog())
                {
                    ShowMissionMenuTooltipDialog();
                }
            }

            TryStartTutorial();
        }

        protected virtual bool CanAutoApplyAwards()
        {
            // Every Can* check shares this guard: the view must be active and the pause FSM must
            // be in its empty dialog state.
            var gameState = FsmHelper.FsmInfo.GamePauseDialogEmptyState;
            if (!_view.IsViewActive || !gameState.IsActive)
            {
                return false;
            }

            // Daily awards are never auto-applied here.
            return _model.Awards.Any(award => award.AwardType != AwardType.DailyAward);
        }

        protected virtual bool CanStartLevelUpDialog()
        {
            var gameState = FsmHelper.FsmInfo.GamePauseDialogEmptyState;
            if (!_view.IsViewActive || !gameState.IsActive)
            {
                return false;
            }
            
            return _model.Upgradable.CanUpgrade;
        }

        protected virtual bool CanStartMissionPackCompleteDialog()
        {
            var gameState = FsmHelper.FsmInfo.GamePauseDialogEmptyState;
            if (!_view.IsViewActive || !gameState.IsActive)
            {
                return false;
            }

            return _model.City.GetMissionPacks().Any(missionPack => missionPack.CanComplete);
        }

        protected virtual bool CanStartMissionMenuTooltipDialog()
        {
            var gameState = FsmHelper.FsmInfo.GamePauseDialogEmptyState;
            if (!_view.IsViewActive || !gameState.IsActive)
            {
                return false;
            }

            // Any suitcase held by the player blocks the tooltip.
            if (_model.Suitcases.Any())
            {
                return false;
            }

            return _canStartMissionMenuTooltipDialog;
        }

        protected virtual bool CanShowMissionMenuTooltipDialog()
        {
            var gameState = FsmHelper.FsmInfo.GamePauseDialogEmptyState;
            if (!_view.IsViewActive || !gameState.IsActive)
            {
                return false;
            }

            // The tooltip is shown only when a selected pack exists and is not complete, and its
            // selected mission exists but cannot start yet.
            IMissionPack missionPack = _model.City.GetSelectedMissionPack();
            if (missionPack == null || missionPack.IsComplete)
            {
                return false;
            }
            IMission mission = missionPack.SelectedMission;
            if (mission == null || mission.CanStart().IsOk())
            {
                return false;
            }
            
            return true;
        }

        protected virtual void AutoApplyAwards()
        {
            // The list is copied before the loop because the loop calls RemoveAward on the model.
            List<IAward> awards = _model.Awards
                .Where(award => award.AwardType != AwardType.DailyAward)
                .ToList();
            
            foreach (IAward award in awards)
            {
                // Suitcase awards from a level-up or a mission pack are not applied here. A
                // confirmation dialog event is raised and the award stays in the model. Other
                // suitcase awards are applied directly.
                if (award is SuitcaseAward && (award.AwardType == AwardType.PlayerLevelUp || award.AwardType == AwardType.MissionPackAward))
                {
                    GameEventSystem.Instance.AddEvent(new ShowConfirmApplyAwardDialogControlEvent(award));
                    continue;
                }
                
                award.ApplyAward();
                _model.RemoveAward(award);
            }
            
            // The chain re-runs only when the batch held no suitcase award. For example, with
            // {coins, level-up suitcase}, the coins are applied and removed, a confirmation is
            // requested, and the chain stops.
            if (!awards.Any(award => award is SuitcaseAward))
            {
                TryShowDesiredDialog();
            }
        }

        protected virtual void StartLevelUpDialog()
        {
            GameEventSystem.Instance.AddEvent(new ShowPlayerLevelUpDialogControlEvent(_model));
        }

        protected virtual void StartMissionPackCompleteDialog()
        {
            // First throws if no pack can complete. The caller first passes
            // CanStartMissionPackCompleteDialog, which tests the same predicate.
            GameEventSystem.Instance.AddEvent(new ShowMissionPackCompleteDialogControlEvent(_model.City.GetMissionPacks().First(missionPack => missionPack.CanComplete)));
        }

        protected virtual void ShowMissionMenuTooltipDialog()
        {
            // The pack and mission are not null here because CanShowMissionMenuTooltipDialog is
            // checked before each call.
            GameEventSystem.Instance.AddEvent(new ShowMissionMenuTooltipDialogControlEvent(_model.City.GetSelectedMissionPack().SelectedMission));
        }

        /// <summary>
        /// Only the view's activity is checked, not the FSM state. A start event, wrapped in
        /// InTutorialControlEvent, is raised for each tutorial whose CanStart is true, so several
        /// can be raised at once.
        /// </summary>
        protected virtual void TryStartTutorial()
        {
            if (!_view.IsViewActive)
            {
                return;
            }

            foreach (KeyValuePair<TutorialType, Tutorial> pair in _model.Tutorials)
            {
                if (pair.Value.CanStart)
                {
                    GameEventSystem.Instance.AddEvent(new InTutorialControlEvent(new StartTutorialControlEvent(pair.Key)));
                }
            }
        }

        protected override void OnIsActiveChanged(bool isActive)
        {
            base.OnIsActiveChanged(isActive);

            if (isActive)
            {
                TryShowDesiredDialog();
            }
            else
            {
                // Re-arms the tooltip for the next time the window opens.
                _canStartMissionMenuTooltipDialog = true;
            }
        }

        /// <summary>
        /// An award added while the guards pass is applied at once, without waiting for the next
        /// activation.
        /// </summary>
        protected virtual void OnAwardAdded(IAward award)
        {
            if (CanAutoApplyAwards())
            {
                AutoApplyAwards();
            }
        }

        protected virtual void OnCampaignChanged(object sender, EventArgs eventArgs)
        {
            SetViewFields();
        }

        protected virtual void OnCityChanged(object sender, EventArgs eventArgs)
        {
            SetViewFields();
        }

        /// <summary>
        /// Unlike TryShowDesiredDialog, this path ignores _canStartMissionMenuTooltipDialog, so
        /// changing the selected pack can show the tooltip again.
        /// </summary>
        protected virtual void OnSelectedMissionPackChanged(IMissionPack newMissionPack, IMissionPack oldMissionPack)
        {
            if (!CanSet())
            {
                return;
            }

            if (CanShowMissionMenuTooltipDialog())
            {
                ShowMissionMenuTooltipDialog();
            }
        }

        protected virtual void OnTutorialCompleted(TutorialType tutorialType)
        {
            TryStartTutorial();
        }

        protected virtual void OnMissionPackRemoved(IMissionPack missionPack)
        {
            missionPack.CanCompleteChanged -= OnMissionPackCanCompleteChanged;
        }
        
        protected virtual void OnMissionPackAdded(IMissionPack missionPack)
        {
            missionPack.CanCompleteChanged += OnMissionPackCanCompleteChanged;
        }
        
        /// <summary>
        /// Only a change to true acts. It goes straight to the pack complete check and skips the
        /// award and level-up priorities.
        /// </summary>
        protected virtual void OnMissionPackCanCompleteChanged(bool canComplete)
        {   
            if (!canComplete)
            {
                return;
            }
            
            if (!CanSet())
            {
                return;
            }

            if (CanStartMissionPackCompleteDialog())
            {
                StartMissionPackCompleteDialog();
            }
        }
        
        /// <summary>
        /// Each time the empty pause state activates, the whole chain runs again, so the next
        /// pending dialog can start.
        /// </summary>
        protected virtual void OnGameDialogEmptyStateActivate()
        {
            TryShowDesiredDialog();
        }

        /// <summary>
        /// Entering the tooltip state or the garage upgrades state retries any tutorial that can
        /// now start.
        /// </summary>
        private void OnMissionMenuTooltipDialogStateActivate()
        {
            TryStartTutorial();
        }

        private void OnGoToGarageUpgradesDialogStateOnActivate()
        {
            TryStartTutorial();
        }
    }
}
