/*
 * Presenter that binds a Player model to an IGarageWindowView. Initialize builds four single-view
 * caches that follow the garage's selected vehicle, plus a list cache of watch-ad award views.
 * UpdateViewCache and SetViewFields refresh those caches and push them, together with button
 * states and badge flags, to the window. SubscribeEvents and UnsubscribeEvents hook and unhook
 * model, button and state-machine events in matching groups, and Uninitialize destroys the caches.
 * The CanX methods return command data that sets the button states and, in the click handlers,
 * chooses the warning key. TryShowDesiredDialog chooses at most one of daily award, auto-applied
 * awards or level-up, then tries tutorials.
 */
#region Using

using System.Collections.Generic;
using System.Linq;

using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Visualization.Views.Awards;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Visualization.Presenters.Awards;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.View;

#endregion

namespace ParkingMania2.Economy.Visualization.Presenters.Windows
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public partial class GarageWindowPresenter : AbstractWindowPresenter<IGarageWindowView>, IGarageWindowPresenter
    {
        /// <summary>
        /// Each cache is created in Initialize with a selector that returns
        /// Garage.SelectedVehicleInfo when it is invoked. After a selection change,
        /// OnVehicleInfoSelectionChanged runs UpdateViewCache on each cache before reading its
        /// View.
        /// </summary>
        protected ViewCache<VehicleSaleInfo, IVehicleObjectGarageView> _vehicleObjectGarageView;
        protected ViewCache<VehicleSaleInfo, IVehicleSaleInfoGarageView> _vehicleSaleInfoGarageView;
        protected ViewCache<VehicleSaleInfo, IVehicleSaleInfoUpgradeMenuView> _vehicleSaleInfoUpgradeMenuView;
        protected ViewCache<VehicleSaleInfo, IVehicleSaleInfoCustomizeMenuView> _vehicleSaleInfoCustomizeMenuView;
        /// <summary>
        /// Award list cache filled from GetAwards, which keeps watch-ad awards only. AwardAdded and
        /// AwardRemoved feed it directly through AddModel and RemoveModel.
        /// </summary>
        protected ViewCacheList<IAward, IAbstractAwardVisualizerView> _awardViews;

        public GarageWindowPresenter( IGarageWindowView view )
            : base( view )
        {
        }

        /// <summary>
        /// The base call runs first. The delegate _view.SetAwardViews is bound to the current _view
        /// when it is created below, so _view must already be set by this point.
        /// </summary>
        protected override void Initialize( Player model, IGarageWindowView view )
        {
            base.Initialize( model, view );

            _vehicleObjectGarageView =
                new ViewCache<VehicleSaleInfo, IVehicleObjectGarageView>( () => _model.Garage.SelectedVehicleInfo );

            _vehicleSaleInfoGarageView =
                new ViewCache<VehicleSaleInfo, IVehicleSaleInfoGarageView>( () => _model.Garage.SelectedVehicleInfo );

            _vehicleSaleInfoUpgradeMenuView =
                new ViewCache<VehicleSaleInfo, IVehicleSaleInfoUpgradeMenuView>( () => _model.Garage.SelectedVehicleInfo );

            _vehicleSaleInfoCustomizeMenuView =
                new ViewCache<VehicleSaleInfo, IVehicleSaleInfoCustomizeMenuView>( () => _model.Garage.SelectedVehicleInfo );

            // Passes, in order: the award source, SetViewField as the wrapper for view writes, the
            // window setter for the built views, null for the fourth parameter, and the factory
            // that gets or creates an award visualizer view.
            _awardViews =
                new ViewCacheList<IAward, IAbstractAwardVisualizerView>( GetAwards,
                                                                         SetViewField,
                                                                         _view.SetAwardViews,
                                                                         null,
                                                                         ComplexAwardVisualizerPresenter.GetOrCreateAwardVisualizerView );
        }

        /// <summary>
        /// Destroys each cache's views and nulls its field, then runs the base teardown last, which
        /// is the reverse of Initialize's order.
        /// </summary>
        protected override void Uninitialize( Player model, IGarageWindowView view )
        {
            _vehicleObjectGarageView.DestroyView();
            _vehicleObjectGarageView = null;

            _vehicleSaleInfoGarageView.DestroyView();
            _vehicleSaleInfoGarageView = null;

            _vehicleSaleInfoUpgradeMenuView.DestroyView();
            _vehicleSaleInfoUpgradeMenuView = null;

            _vehicleSaleInfoCustomizeMenuView.DestroyView();
            _vehicleSaleInfoCustomizeMenuView = null;

            _awardViews.DestroyViews();
            _awardViews = null;

            base.Uninitialize( model, view );
        }

        /// <summary>
        /// Only refreshes the caches; pushing their views to the window is left to SetViewFields.
        /// </summary>
        protected override void UpdateViewCache( Player model )
        {
            _vehicleObjectGarageView.UpdateViewCache();
            _vehicleSaleInfoGarageView.UpdateViewCache();
            _vehicleSaleInfoUpgradeMenuView.UpdateViewCache();
            _vehicleSaleInfoCustomizeMenuView.UpdateViewCache();

            _awardViews.UpdateViewsCache();
        }

        /// <summary>
        /// Performs a full redraw: cached views first, then the start, repair, upgrade and
        /// customize states, then the badges. Each badge pairs a bool from a GetX helper with the
        /// count that bool tests. For example, 3 new cars gives (true, 3) and none gives (false,
        /// 0). The store badge count is passed as 0.
        /// </summary>
        protected override void SetViewFields( Player model )
        {
            _view.SetVehicleObjectGarageView( _vehicleObjectGarageView.View );
            _view.SetVehicleSaleInfoGarageView( _vehicleSaleInfoGarageView.View );
            _view.SetVehicleSaleInfoUpgradeMenuViews( _vehicleSaleInfoUpgradeMenuView.View );
            _view.SetVehicleSaleInfoCustomizeMenuViews( _vehicleSaleInfoCustomizeMenuView.View );
            _awardViews.SetViews();

            _view.SetCanStart( model.Garage.CanStartFreeride().CommandData );
            _view.SetCanRepair( CanRepair() );
            _view.SetCanUpgrade( CanUpgrade() );
            _view.SetCanCustomize( CanCustomize() );

            _view.SetStoreNotificationActive( GetStoreNotificationActive(), 0 );
            _view.SetCarNotificationActive( GetCarsNotificationActive(), model.Garage.GetNewCarsCount( false) );
            _view.SetUpgradeNotificationActive( GetUpgradeNotificationActive(), model.Garage.GetNewUpgradeCount() );
            _view.SetUpgradePossibleUpgradeActive( GetUpgradePossibleUpgradeActive(), model.Garage.GetPossibleUpgradeCount() );
            _view.SetCustomizeNotificationActive( GetCustomizeNotificationActive(), model.Garage.GetNewCustomizeCount() );
            _view.SetStartNotificationActive( GetStartNotificationActive(), GetNewStartCount() );
        }

        /// <summary>
        /// The base subscriptions run first. Per-object hooks are made on the objects that exist
        /// now: the city's mission packs, the selected vehicle and its components, and every
        /// vehicle in VehiclesSaleInfos. Afterwards the pack and selection handlers keep the pack
        /// and selected-vehicle hooks current, while VehiclesSaleInfos is hooked only here.
        /// </summary>
        protected override void SubscribeEvents( Player model, IGarageWindowView view )
        {
            base.SubscribeEvents( model, view );

            // CITIES
            model.City.ActiveCityStateSwitched += OnActiveCityStateSwitched;

            // MISSION CAROUSELS
            foreach( IMissionPack pack in model.City.GetMissionPacks() )
            {
                pack.IsShowedChanged += OnMissionPackIsShowedChanged;
            }
            model.City.MissionPackRemoved += OnMissionPackRemoved;
            model.City.MissionPackAdded += OnMissionPackAdded;

            // AWARDS
            model.AwardAdded += _awardViews.AddModel;
            model.AwardRemoved += _awardViews.RemoveModel;

            // GARAGE
            model.Garage.Changed += OnGarageChanged;
            model.Garage.VehicleUnlocked += OnGarageVehicleUnlocked;
            model.Garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;
            model.Garage.CanStartFreerideChanged += OnCanStartFreerideChanged;
            // These hooks go on the vehicle selected at subscription time.
            // OnVehicleInfoSelectionChanged moves them on each later selection change.
            model.Garage.SelectedVehicleInfo.HealthChanged += OnSelectedVehicleInfoHealthChanged;
            model.Garage.SelectedVehicleInfo.VehicleBrokenChange += OnSelectedVehicleInfoBrokenChange;
            model.Garage.SelectedVehicleInfo.VehicleBrokenForGuiChange += OnSelectedVehicleInfoVehicleBrokenForGuiChange;
            model.Garage.SelectedVehicleInfo.NewCountChanged += OnSelectedVehicleInfoNewCountChanged;

            foreach( VehicleComponent p in model.Garage.SelectedVehicleInfo.Components )
            {
                p.Upgradable.LevelChanged += OnCategoryUpgradableLevelChanged;
                p.Upgradable.PotentialLevelChanged += OnCategoryUpgradablePotentialLevelChanged;
            }

            foreach( VehicleSaleInfo vehicleSaleInfo in model.Garage.VehiclesSaleInfos )
            {
                vehicleSaleInfo.NewCountChanged += VehiclesSaleInfoOnNewCountChanged;
            }

            // STORE
            model.GameStore.IsShowedChanged += OnGameStoreIsShowedChanged;

            // PLAYER TIME
            model.SessionEnterAfterTimeUpdate += OnSessionEnterAfterTimeUpdate;
            // AwardAdded has two handlers: the award list cache above and this scheduled dialog
            // check.
            model.AwardAdded += OnPlayerAwardAdded;
            model.TutorialCompleted += OnTutorialCompleted;

            // BUTTONS
            view.StoreButton.ButtonClicked += OnStoreButtonClicked;
            view.CarsButton.ButtonClicked += OnCarsButtonClicked;
            view.UpgradeButton.ButtonClicked += OnUpgradeButtonClicked;
            view.CustomizeButton.ButtonClicked += OnCustomizeButtonClicked;
            view.StartButton.ButtonClicked += OnMissionsButtonClicked;

            // FSM
            FsmHelper.FsmInfo.GarageNoneViewState.OnActivate += OnGarageNoneViewStateActivate;
            FsmHelper.FsmInfo.GarageDialogEmptyState.OnActivate += OnGarageDialogEmptyStateActivate;
            FsmHelper.FsmInfo.GarageUpgradesViewState.OnActivate += OnGarageUpgradesViewStateActivate;
            // The upgrades and fast upgrades states share one handler.
            FsmHelper.FsmInfo.GarageFastUpgradesViewState.OnActivate += OnGarageUpgradesViewStateActivate;
            FsmHelper.FsmInfo.GarageSkinsViewState.OnActivate += OnGarageSkinsViewStateActivate;
        }

        /// <summary>
        /// Undoes SubscribeEvents group by group, with the base call last instead of first. The
        /// selected-vehicle and pack unhooks read the current selection and the current pack list.
        /// They match the earlier hooks only because the selection and pack handlers have moved the
        /// hooks on every change.
        /// </summary>
        protected override void UnsubscribeEvents( Player model, IGarageWindowView view )
        {
            // CITIES
            model.City.ActiveCityStateSwitched -= OnActiveCityStateSwitched;

            // MISSION CAROUSELS
            foreach( IMissionPack pack in model.City.GetMissionPacks() )
            {
                pack.IsShowedChanged -= OnMissionPackIsShowedChanged;
            }
            model.City.MissionPackRemoved -= OnMissionPackRemoved;
            model.City.MissionPackAdded -= OnMissionPackAdded;

            // AWARDS
            model.AwardAdded -= _awardViews.AddModel;
            model.AwardRemoved -= _awardViews.RemoveModel;

            // GARAGE
            model.Garage.Changed -= OnGarageChanged;
            model.Garage.VehicleUnlocked -= OnGarageVehicleUnlocked;
            model.Garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;
            model.Garage.CanStartFreerideChanged -= OnCanStartFreerideChanged;
            model.Garage.SelectedVehicleInfo.HealthChanged -= OnSelectedVehicleInfoHealthChanged;
            model.Garage.SelectedVehicleInfo.VehicleBrokenChange -= OnSelectedVehicleInfoBrokenChange;
            model.Garage.SelectedVehicleInfo.VehicleBrokenForGuiChange -= OnSelectedVehicleInfoVehicleBrokenForGuiChange;
            model.Garage.SelectedVehicleInfo.NewCountChanged -= OnSelectedVehicleInfoNewCountChanged;

            foreach( VehicleComponent p in model.Garage.SelectedVehicleInfo.Components )
            {
                p.Upgradable.LevelChanged -= OnCategoryUpgradableLevelChanged;
                p.Upgradable.PotentialLevelChanged -= OnCategoryUpgradablePotentialLevelChanged;
            }

            foreach( VehicleSaleInfo vehicleSaleInfo in model.Garage.VehiclesSaleInfos )
            {
                vehicleSaleInfo.NewCountChanged -= VehiclesSaleInfoOnNewCountChanged;
            }

            // STORE
            model.GameStore.IsShowedChanged -= OnGameStoreIsShowedChanged;

            // PLAYER TIME
            model.SessionEnterAfterTimeUpdate -= OnSessionEnterAfterTimeUpdate;
            model.AwardAdded -= OnPlayerAwardAdded;
            model.TutorialCompleted -= OnTutorialCompleted;

            // BUTTONS
            view.StoreButton.ButtonClicked -= OnStoreButtonClicked;
            view.CarsButton.ButtonClicked -= OnCarsButtonClicked;
            view.UpgradeButton.ButtonClicked -= OnUpgradeButtonClicked;
            view.CustomizeButton.ButtonClicked -= OnCustomizeButtonClicked;
            view.StartButton.ButtonClicked -= OnMissionsButtonClicked;

            // FSM
            FsmHelper.FsmInfo.GarageNoneViewState.OnActivate -= OnGarageNoneViewStateActivate;
            FsmHelper.FsmInfo.GarageDialogEmptyState.OnActivate -= OnGarageDialogEmptyStateActivate;
            FsmHelper.FsmInfo.GarageUpgradesViewState.OnActivate -= OnGarageUpgradesViewStateActivate;
            FsmHelper.FsmInfo.GarageFastUpgradesViewState.OnActivate -= OnGarageUpgradesViewStateActivate;
            FsmHelper.FsmInfo.GarageSkinsViewState.OnActivate -= OnGarageSkinsViewStateActivate;

            base.UnsubscribeEvents( model, view );
        }

        protected IEnumerable<IAward> GetAwards()
        {
            // Only WatchAD awards appear in the award list. ToArray takes a snapshot, so later
            // changes to _model.Awards do not alter the returned sequence.
            return _model.Awards.Where( a => a.AwardType == AwardType.WatchAD ).ToArray();
        }

        protected virtual MissionLogic.Campaign.Commands.ICommandData CanUpgrade()
        {
            // Upgrade and customize share one rule: a broken selected vehicle yields
            // VehicleIsBroken, and any other vehicle yields Ok.
            return _model.Garage.SelectedVehicleInfo.IsBroken ? 
                       MissionLogic.Campaign.Commands.CommandData.GetData( MissionLogic.Campaign.Commands.CommandStatus.VehicleIsBroken ) : 
                       MissionLogic.Campaign.Commands.CommandData.Ok;
        }

        protected virtual MissionLogic.Campaign.Commands.ICommandData CanCustomize()
        {
            return _model.Garage.SelectedVehicleInfo.IsBroken ? 
                       MissionLogic.Campaign.Commands.CommandData.GetData( MissionLogic.Campaign.Commands.CommandStatus.VehicleIsBroken ) : 
                       MissionLogic.Campaign.Commands.CommandData.Ok;
        }

        protected virtual MissionLogic.Campaign.Commands.ICommandData CanRepair()
        {
            // IsBrokenForGui is checked before health, so a vehicle with that flag set reports
            // VehicleIsBroken whatever its health is.
            if( _model.Garage.SelectedVehicleInfo.IsBrokenForGui )
                return MissionLogic.Campaign.Commands.CommandData.GetData( MissionLogic.Campaign.Commands.CommandStatus.VehicleIsBroken );

            // Health is compared against 1. For example, 0.4 gives Ok and 1.0 gives
            // VehicleIsAlreadyRepair.
            return _model.Garage.SelectedVehicleInfo.Health >= 1f
                       ? MissionLogic.Campaign.Commands.CommandData.GetData( MissionLogic.Campaign.Commands.CommandStatus.VehicleIsAlreadyRepair )
                       : MissionLogic.Campaign.Commands.CommandData.Ok;
        }

        protected bool GetStoreNotificationActive()
        {
            return GetNewStoreCount() != 0;
        }

        protected bool GetCarsNotificationActive()
        {
            return _model.Garage.GetNewCarsCount( false) != 0;
        }

        protected bool GetUpgradeNotificationActive()
        {
            return _model.Garage.GetNewUpgradeCount() != 0;
        }

        protected bool GetUpgradePossibleUpgradeActive()
        {
            return _model.Garage.GetPossibleUpgradeCount() != 0;
        }

        protected bool GetCustomizeNotificationActive()
        {
            return _model.Garage.GetNewCustomizeCount() != 0;
        }

        protected bool GetStartNotificationActive()
        {
            return GetNewStartCount() != 0;
        }

        protected ulong GetNewStoreCount()
        {
            // The count is 1 while the store has not been shown and 0 once IsShowed is true, so
            // the store badge works as a plain on/off flag.
            return _model.GameStore.IsShowed ? 0u : 1U;
        }

        protected ulong GetNewStartCount()
        {
            // Sums NewCount over the city's mission packs and casts the total to ulong. For
            // example, packs with 2, 0 and 1 give 3.
            return ( ulong )_model.City.GetMissionPacks().Sum( pack => pack.NewCount );
        }

        /// <summary>
        /// Picks at most one action, in priority order: the daily award dialog, then auto-applying
        /// awards, then the level-up dialog. TryStartTutorial runs afterwards whichever branch, if
        /// any, was taken.
        /// </summary>
        protected void TryShowDesiredDialog()
        {
            if( CanStartDailyAwardDialog() )
            {
                StartDailyAwardDialog();
            }
            else if( CanAutoApplyAwards() )
            {
                AutoApplyAwards();
            }
            else if( CanStartLevelUpDialog() )
            {
                StartLevelUpDialog();
            }

            TryStartTutorial();
        }

        protected virtual bool CanAutoApplyAwards()
        {
            // Like CanStartLevelUpDialog and CanStartDailyAwardDialog, this returns false unless
            // GarageNoneViewState and GarageDialogEmptyState are both active at once.
            if( !FsmHelper.FsmInfo.GarageNoneViewState.IsActive ||
                !FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive )
            {
                return false;
            }

            // Matches any award that is neither DailyAward nor WatchAD, which is the same filter
            // AutoApplyAwards uses.
            return _model.Awards.Any( award => !( award.AwardType == AwardType.DailyAward ) &&
                                               !( award.AwardType == AwardType.WatchAD ) );
        }

        protected virtual void AutoApplyAwards()
        {
            // ToList materialises the selection, so the loop below does not enumerate
            // _model.Awards lazily while RemoveAward is being called on the model.
            IEnumerable<IAward> awards = _model.Awards.Where( award => !( award.AwardType == AwardType.DailyAward ) &&
                                                                       !( award.AwardType == AwardType.WatchAD ) ).ToList();
            foreach( IAward award in awards )
            {
                // Suitcase awards from a level-up or a mission pack are not applied here. Instead,
                // a confirmation dialog event is raised for each one and the award stays in the
                // model's list. Every other award is applied and then removed.
                if( award is SuitcaseAward && 
                    ( award.AwardType == AwardType.PlayerLevelUp ||
                      award.AwardType == AwardType.MissionPackAward) )
                {
                    GameEventSystem.Instance.AddEvent( new ShowConfirmApplyAwardDialogControlEvent( award ) );
                    continue;
                }

                award.ApplyAward();
                _model.RemoveAward( award );
            }

            // если у нас не остался недополученный сундук - запускаем другие диалогы
            if( !awards.Any( award => award is SuitcaseAward ) )
            {
                // The awards applied above have been removed from the model. As a result,
                // CanAutoApplyAwards in the re-run no longer finds them, and the level-up dialog
                // and tutorials get their turn.
                TryShowDesiredDialog();
            }
        }

        protected virtual bool CanStartLevelUpDialog()
        {
            // Uses the same gate on both garage states as the other Can checks.
            if( !FsmHelper.FsmInfo.GarageNoneViewState.IsActive ||
                !FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive )
            {
                return false;
            }

            // Once the gate passes, the player's Upgradable.CanUpgrade decides.
            return _model.Upgradable.CanUpgrade;
        }

        protected virtual void StartLevelUpDialog()
        {
            GameEventSystem.Instance.AddEvent( new ShowPlayerLevelUpDialogControlEvent( _model ) );
        }

        protected virtual bool CanStartDailyAwardDialog()
        {
            if( !FsmHelper.FsmInfo.GarageNoneViewState.IsActive ||
                !FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive )
            {
                return false;
            }

            // Returns true when any DailyAward is pending, which makes it the highest-priority
            // choice in TryShowDesiredDialog.
            return _model.Awards.Any( a => a.AwardType == AwardType.DailyAward );
        }

        protected virtual void StartDailyAwardDialog()
        {
            // Only the first daily award is shown. The as-cast passes null to the event if that
            // award is not an ItemsAward. When this is called from TryShowDesiredDialog,
            // CanStartDailyAwardDialog has just found a daily award, so First has one to return.
            GameEventSystem.Instance.AddEvent( new ShowDailyAwardDialogControlEvent( _model.Awards.First( a => a.AwardType == AwardType.DailyAward ) as ItemsAward ) );
        }

        protected virtual void TryStartTutorial()
        {
            // Returns without doing anything while the window's view is inactive.
            if( !_view.IsViewActive )
                return;

            // Raises a start event, wrapped in InTutorialControlEvent, for every tutorial whose
            // CanStart is true. Several events can therefore be raised in one call, in the
            // dictionary's enumeration order.
            foreach( KeyValuePair<TutorialType, Tutorial> p in _model.Tutorials )
            {
                if( p.Value.CanStart )
                {
                    GameEventSystem.Instance.AddEvent( new InTutorialControlEvent( new StartTutorialControlEvent( p.Key ) ) );
                }
            }
        }
    }
}
