/*
 * Event handlers for the garage window presenter. They react to changes in the Player model
 * (mission packs, selected vehicle, freeride availability, store, awards, tutorials), to window
 * button clicks and to state-machine activations. Each handler recomputes only the view fields its
 * event can affect and hands that work to SetViewField as a lambda. SubscribeEvents in the main
 * presenter file hooks these handlers and UnsubscribeEvents unhooks them. The mission-pack and
 * selection handlers also move their own subscriptions, so those hooks follow the packs and the
 * vehicle that are current. Button handlers check the matching CanX result first, then raise
 * either the action event or a warning event.
 */
#region Using

using System;
using System.Linq;

using UniRx;

using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.Windows;

using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;

#endregion

namespace ParkingMania2.Economy.Visualization.Presenters.Windows
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public partial class GarageWindowPresenter
    {
        /// <summary>
        /// The base activity handling runs first. Only on activation does TryShowDesiredDialog
        /// check for a daily award, auto-applicable awards, a level-up or a tutorial; deactivation
        /// adds nothing here.
        /// </summary>
        protected override void OnIsActiveChanged( bool isActive )
        {
            base.OnIsActiveChanged( isActive );

            if( isActive )
            {
                TryShowDesiredDialog();
            }
        }

        #region Subscribing

        /// <summary>
        /// A new pack can change the summed NewCount behind the start badge, so the badge is
        /// recomputed. The pack's IsShowedChanged is also hooked so its later show-state changes
        /// refresh the badge too. Packs that exist at subscription time are hooked in
        /// SubscribeEvents instead.
        /// </summary>
        private void OnMissionPackAdded( IMissionPack missionPack )
        {
            SetViewField( () =>
                          {
                              _view.SetStartNotificationActive( GetStartNotificationActive(), GetNewStartCount() );
                          } );

            missionPack.IsShowedChanged += OnMissionPackIsShowedChanged;
        }

        /// <summary>
        /// This mirrors OnMissionPackAdded. It recomputes the start badge and unhooks the pack, so
        /// a removed pack stops triggering refreshes.
        /// </summary>
        private void OnMissionPackRemoved( IMissionPack missionPack )
        {
            SetViewField( () =>
                          {
                              _view.SetStartNotificationActive( GetStartNotificationActive(), GetNewStartCount() );
                          } );

            missionPack.IsShowedChanged -= OnMissionPackIsShowedChanged;
        }

        /// <summary>
        /// A show-state change on any hooked pack recomputes the start badge from all of the city's
        /// packs through GetNewStartCount. The bool argument is not read.
        /// </summary>
        private void OnMissionPackIsShowedChanged( bool isShowed )
        {
            SetViewField( () =>
                          {
                              _view.SetStartNotificationActive( GetStartNotificationActive(), GetNewStartCount() );
                          } );
        }

        #endregion

        #region Subscription methods

        /// <summary>
        /// A general garage change redraws every field through SetViewFields instead of doing a
        /// targeted update.
        /// </summary>
        private void OnGarageChanged( object sender, EventArgs e )
        {
            SetViewFields();
        }

        /// <summary>
        /// Moves every per-vehicle subscription from the old selection to the new one: the four
        /// VehicleSaleInfo events and, for each component, both Upgradable level events. Unhooking
        /// the old vehicle stops its events from driving this window. Without the hooks on the new
        /// one, the repair state and the upgrade badges would no longer follow it. Both arguments
        /// are dereferenced, so neither may be null.
        /// </summary>
        private void OnVehicleInfoSelectionChanged( VehicleSaleInfo newVehicleSaleInfo, VehicleSaleInfo oldVehicleSaleInfo )
        {
            oldVehicleSaleInfo.HealthChanged -= OnSelectedVehicleInfoHealthChanged;
            oldVehicleSaleInfo.VehicleBrokenChange -= OnSelectedVehicleInfoBrokenChange;
            oldVehicleSaleInfo.NewCountChanged -= OnSelectedVehicleInfoNewCountChanged;
            oldVehicleSaleInfo.VehicleBrokenForGuiChange -= OnSelectedVehicleInfoVehicleBrokenForGuiChange;

            foreach( VehicleComponent p in oldVehicleSaleInfo.Components )
            {
                p.Upgradable.LevelChanged -= OnCategoryUpgradableLevelChanged;
                p.Upgradable.PotentialLevelChanged -= OnCategoryUpgradablePotentialLevelChanged;
            }

            newVehicleSaleInfo.HealthChanged += OnSelectedVehicleInfoHealthChanged;
            newVehicleSaleInfo.VehicleBrokenChange += OnSelectedVehicleInfoBrokenChange;
            newVehicleSaleInfo.NewCountChanged += OnSelectedVehicleInfoNewCountChanged;
            newVehicleSaleInfo.VehicleBrokenForGuiChange += OnSelectedVehicleInfoVehicleBrokenForGuiChange;

            foreach( VehicleComponent p in newVehicleSaleInfo.Components )
            {
                p.Upgradable.LevelChanged += OnCategoryUpgradableLevelChanged;
                p.Upgradable.PotentialLevelChanged += OnCategoryUpgradablePotentialLevelChanged;
            }

            // The four caches resolve their view from Garage.SelectedVehicleInfo, so they are
            // refreshed before their View properties are pushed to the window at the end of the
            // lambda. The repair, upgrade and customize states and the car, upgrade and customize
            // badges are recomputed for the new selection in between.
            SetViewField( () =>
                          {
                              _vehicleObjectGarageView.UpdateViewCache();
                              _vehicleSaleInfoGarageView.UpdateViewCache();
                              _vehicleSaleInfoUpgradeMenuView.UpdateViewCache();
                              _vehicleSaleInfoCustomizeMenuView.UpdateViewCache();

                              _view.SetCanRepair( CanRepair() );
                              _view.SetCanUpgrade( CanUpgrade() );
                              _view.SetCanCustomize( CanCustomize() );
                              _view.SetCarNotificationActive( GetCarsNotificationActive(),
                                                              _model.Garage.GetNewCarsCount( false) );
                              _view.SetUpgradeNotificationActive( GetUpgradeNotificationActive(),
                                                                  _model.Garage.GetNewUpgradeCount() );
                              _view.SetUpgradePossibleUpgradeActive( GetUpgradePossibleUpgradeActive(),
                                                                     _model.Garage.GetPossibleUpgradeCount() );
                              _view.SetCustomizeNotificationActive( GetCustomizeNotificationActive(),
                                                                    _model.Garage.GetNewCustomizeCount() );

                              _view.SetVehicleObjectGarageView( _vehicleObjectGarageView.View );
                              _view.SetVehicleSaleInfoGarageView( _vehicleSaleInfoGarageView.View );
                              _view.SetVehicleSaleInfoUpgradeMenuViews( _vehicleSaleInfoUpgradeMenuView.View );
                              _view.SetVehicleSaleInfoCustomizeMenuViews( _vehicleSaleInfoCustomizeMenuView.View );
                          } );
        }

        /// <summary>
        /// The passed result is ignored and CanStartFreeride is asked again for the start state.
        /// Repair, upgrade and customize availability are refreshed alongside it.
        /// </summary>
        private void OnCanStartFreerideChanged( MissionLogic.Campaign.Commands.CommandResult commandResult )
        {
            SetViewField( () =>
                          {
                              _view.SetCanStart( _model.Garage.CanStartFreeride().CommandData );
                              _view.SetCanRepair( CanRepair() );
                              _view.SetCanUpgrade( CanUpgrade() );
                              _view.SetCanCustomize( CanCustomize() );
                          } );
        }

        /// <summary>
        /// CanUpgrade and CanCustomize read IsBroken and CanRepair reads IsBrokenForGui, so all
        /// three button states are recomputed.
        /// </summary>
        private void OnSelectedVehicleInfoBrokenChange( object sender, EventArgs eventArgs )
        {
            SetViewField( () =>
                          {
                              _view.SetCanRepair( CanRepair() );
                              _view.SetCanUpgrade( CanUpgrade() );
                              _view.SetCanCustomize( CanCustomize() );
                          } );
        }

        /// <summary>
        /// Makes the same three refreshes as OnSelectedVehicleInfoBrokenChange, for the
        /// IsBrokenForGui flag that CanRepair checks before health.
        /// </summary>
        private void OnSelectedVehicleInfoVehicleBrokenForGuiChange( object sender, EventArgs eventArgs )
        {
            SetViewField( () =>
                          {
                              _view.SetCanRepair( CanRepair() );
                              _view.SetCanUpgrade( CanUpgrade() );
                              _view.SetCanCustomize( CanCustomize() );
                          } );
        }

        /// <summary>
        /// Health only feeds CanRepair, where a health of 1 or more reports the vehicle as already
        /// repaired, so only the repair state is refreshed. The health values passed in are not
        /// read.
        /// </summary>
        private void OnSelectedVehicleInfoHealthChanged( VehicleSaleInfo vehicleSaleInfo, float newHealth,
                                                         float oldHealth )
        {
            SetViewField( () =>
                          {
                              _view.SetCanRepair( CanRepair() );
                          } );
        }

        /// <summary>
        /// The store badge count is passed as 0 here. Only the active flag varies, and it comes
        /// from GetStoreNotificationActive.
        /// </summary>
        private void OnGameStoreIsShowedChanged( bool isShowed )
        {
            SetViewField( () =>
                          {
                              _view.SetStoreNotificationActive( GetStoreNotificationActive(), 0 );
                          } );
        }

        /// <summary>
        /// Hands TryShowDesiredDialog to UniRx's main-thread scheduler instead of calling it inside
        /// this handler.
        /// </summary>
        private void OnSessionEnterAfterTimeUpdate( Player player, TimeSpan deltaTime )
        {
            UniRx.Scheduler.MainThread.Schedule( TryShowDesiredDialog );
        }

        /// <summary>
        /// Uses the same scheduled dialog check as session entry. A newly added award may be a
        /// daily award or an auto-applicable one that TryShowDesiredDialog picks up.
        /// </summary>
        private void OnPlayerAwardAdded( Award.IAward award )
        {
            UniRx.Scheduler.MainThread.Schedule( TryShowDesiredDialog );
        }

        /// <summary>
        /// After a tutorial completes, the tutorials are scanned again for any whose CanStart is
        /// true.
        /// </summary>
        private void OnTutorialCompleted( TutorialType tutorialType )
        {
            SetViewField( () =>
                          {
                              TryStartTutorial();
                          } );
        }

        /// <summary>
        /// The store opens on its Cards state. Unlike the other buttons, no availability check is
        /// made first.
        /// </summary>
        private void OnStoreButtonClicked()
        {
            GameEventSystem.Instance.AddEvent( new StoreButtonClickEvent( StoreViewState.Cards ) );
        }

        private void OnCarsButtonClicked()
        {
            GameEventSystem.Instance.AddEvent( new CarsButtonClickEvent() );
        }

        /// <summary>
        /// Upgrade proceeds only when CanUpgrade returns Ok, which means the selected vehicle is
        /// not broken. Otherwise a warning is raised whose text key is built from the failing
        /// command data, for example VehicleIsBroken.
        /// </summary>
        private void OnUpgradeButtonClicked()
        {
            MissionLogic.Campaign.Commands.ICommandData commandData = CanUpgrade();
            if( commandData.IsOk() )
            {
                GameEventSystem.Instance.AddEvent( new VehicleComponentsButtonClickEvent() );
            }
            else
            {
                GameEventSystem.Instance.AddEvent( new WarningMessageEvent( GarageKeyBuilder.BuildUpgradeButtonKey( commandData ) ) );
            }
        }

        /// <summary>
        /// Follows the same pattern as the upgrade button, gated by CanCustomize and using the
        /// customize warning key.
        /// </summary>
        private void OnCustomizeButtonClicked()
        {
            MissionLogic.Campaign.Commands.ICommandData commandData = CanCustomize();
            if( commandData.IsOk() )
            {
                GameEventSystem.Instance.AddEvent( new CustomizeButtonClickEvent() );
            }
            else
            {
                GameEventSystem.Instance.AddEvent( new WarningMessageEvent( GarageKeyBuilder.BuildCustomizeButtonKey( commandData ) ) );
            }
        }

        /// <summary>
        /// If freeride cannot start, a warning built from the returned command data is raised.
        /// Otherwise, when the player has not attempted any Universal-kind mission and some
        /// campaign mission can start, the first startable mission is selected and the game is
        /// started directly. In every other case a PauseButtonClickEvent is raised instead.
        /// </summary>
        private void OnMissionsButtonClicked()
        {
            MissionLogic.Campaign.Commands.CommandResult commandData = _model.Garage.CanStartFreeride();
            if( commandData.IsOk() )
            {
                IMission missionToStart =
                    _model.Campaign.Missions
                          .FirstOrDefault( m => m
                                                    .CanStart()
                                                    .IsOk() );

                if( !_model
                        .IsAttemptAnyMission( VehicleKind.Universal ) && missionToStart != null )
                {
                    City city = PlayerManager.Instance.Player.City;
                    // First throws if none of the city's packs contains the chosen mission. The
                    // mission comes from Campaign.Missions, so it must belong to one of those
                    // packs.
                    city.SetSelectedMissionPack( city.GetMissionPacks()
                                                     .First( p => p.Missions.Contains( missionToStart ) ) );

                    // The chosen mission is stored in the state machine's SelectedMissionState
                    // before the start event is raised.
                    FsmHelper.FsmInfo.SelectedMissionState.Mission = missionToStart;

                    GameEventSystem.Instance.AddEvent( new StartGameControlEvent() );
                }
                else
                {
                    GameEventSystem.Instance.AddEvent( new PauseButtonClickEvent() );
                }
            }
            else
            {
                GameEventSystem.Instance.AddEvent( new WarningMessageEvent( GarageKeyBuilder.BuildStartButtonKey( commandData.CommandData ) ) );
            }
        }

        /// <summary>
        /// Returning to the garage's plain view state re-runs the dialog check. The checks in
        /// TryShowDesiredDialog require both GarageNoneViewState and GarageDialogEmptyState to be
        /// active.
        /// </summary>
        private void OnGarageNoneViewStateActivate()
        {
            TryShowDesiredDialog();
        }

        private void OnGarageDialogEmptyStateActivate()
        {
            TryShowDesiredDialog();
        }

        /// <summary>
        /// Both the upgrades view and the fast upgrades view are wired to this handler, and each
        /// activation re-scans tutorials.
        /// </summary>
        private void OnGarageUpgradesViewStateActivate()
        {
            TryStartTutorial();
        }

        private void OnGarageSkinsViewStateActivate()
        {
            TryStartTutorial();
        }

        /// <summary>
        /// A change in either level of any selected-vehicle component can change the
        /// possible-upgrade count, so that badge is recomputed. The arguments are not read.
        /// </summary>
        private void OnCategoryUpgradablePotentialLevelChanged( int arg1, int arg2 )
        {
            SetViewField( () =>
                          {
                              _view.SetUpgradePossibleUpgradeActive( GetUpgradePossibleUpgradeActive(),
                                                                     _model.Garage.GetPossibleUpgradeCount() );
                          } );
        }

        private void OnCategoryUpgradableLevelChanged( int obj )
        {
            SetViewField( () =>
                          {
                              _view.SetUpgradePossibleUpgradeActive( GetUpgradePossibleUpgradeActive(),
                                                                     _model.Garage.GetPossibleUpgradeCount() );
                          } );
        }

        /// <summary>
        /// A new-item count change on the selected vehicle affects the upgrade and customize
        /// badges. The car badge is handled by VehiclesSaleInfoOnNewCountChanged.
        /// </summary>
        private void OnSelectedVehicleInfoNewCountChanged( VehicleSaleInfo vehicleSaleInfo, int i )
        {
            SetViewField( () =>
                          {
                              _view.SetUpgradeNotificationActive( GetUpgradeNotificationActive(),
                                                                  _model.Garage.GetNewUpgradeCount() );
                              _view.SetCustomizeNotificationActive( GetCustomizeNotificationActive(),
                                                                    _model.Garage.GetNewCustomizeCount() );
                          } );
        }

        /// <summary>
        /// Unlocking a vehicle recomputes only the car badge, from GetNewCarsCount(false).
        /// </summary>
        private void OnGarageVehicleUnlocked( VehicleSaleInfo vehicleSaleInfo )
        {
            SetViewField( () =>
                          {
                              _view.SetCarNotificationActive( GetCarsNotificationActive(), _model.Garage.GetNewCarsCount( false ) );
                          } );
        }

        /// <summary>
        /// SubscribeEvents hooks this handler on every vehicle in VehiclesSaleInfos, so a new-item
        /// change on any vehicle, selected or not, refreshes the car badge.
        /// </summary>
        private void VehiclesSaleInfoOnNewCountChanged( VehicleSaleInfo vehicleSaleInfo, int i )
        {
            SetViewField( () =>
                          {
                              _view.SetCarNotificationActive( GetCarsNotificationActive(),
                                                              _model.Garage.GetNewCarsCount( false) );
                          } );
        }

        /// <summary>
        /// Switching city state recomputes the car badge. Both state arguments are ignored.
        /// </summary>
        private void OnActiveCityStateSwitched( CityState cityState, CityState state )
        {
            SetViewField( () =>
                          {
                              _view.SetCarNotificationActive( GetCarsNotificationActive(), _model.Garage.GetNewCarsCount( false ) );
                          } );
        }

        #endregion
    }
}
