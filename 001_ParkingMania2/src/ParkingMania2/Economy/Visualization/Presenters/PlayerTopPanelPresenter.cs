/*
 * Runs the player's top panel. It builds cached sub-views for the experience, money and crystal
 * bars and for the selected vehicle's sale info, and writes player, fortune wheel, advertisement
 * and state-machine data into the view. It also turns button clicks into game events. Initialize
 * must create the caches before UpdateViewCache or SetViewFields use them. SubscribeEvents hooks
 * the model, singleton managers and the active chain of nested state machines. Each handler then
 * recomputes only the view fields its event can affect, and UnsubscribeEvents mirrors every
 * subscription before Uninitialize destroys the cached views.
 */
using System;
using System.Linq;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.Engine;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;
using UniRx;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class PlayerTopPanelPresenter: AbstractPresenter<Player, IPlayerTopPanelView>, IPlayerTopPanelPresenter
    {
        /// <summary>
        /// The player-based caches read _model through a getter each time they refresh, so they
        /// follow whatever player is bound when UpdateViewCache runs.
        /// </summary>
        protected ViewCache<Player, IPlayerExperienceBarView> _playerExperienceBarView;
        protected ViewCache<Player, IPlayerMoneyBarView> _playerMoneyBarView;
        protected ViewCache<Player, IPlayerCrystalBarView> _playerCrystalBarView;

        /// <summary>
        /// Keyed on the garage's currently selected vehicle sale info, read afresh on each refresh,
        /// so changing the selection only shows after UpdateViewCache is called again.
        /// </summary>
        protected ViewCache<VehicleSaleInfo, IVehicleSaleInfoTopPanelView> _vehicleSaleInfoTopPanelView;


        public PlayerTopPanelPresenter(IPlayerTopPanelView view): base(view)
        {
        }

        protected override void Initialize(Player model, IPlayerTopPanelView view)
        {
            base.Initialize(model, view);

            // The getters close over the _model field rather than the model argument, so a later
            // rebind of _model is picked up without rebuilding the caches.
            _playerExperienceBarView = new ViewCache<Player, IPlayerExperienceBarView>(() => _model);
            _playerMoneyBarView = new ViewCache<Player, IPlayerMoneyBarView>(() => _model);
            _playerCrystalBarView = new ViewCache<Player, IPlayerCrystalBarView>(() => _model);

            _vehicleSaleInfoTopPanelView = new ViewCache<VehicleSaleInfo, IVehicleSaleInfoTopPanelView>(() => _model.Garage.SelectedVehicleInfo);
        }

        protected override void Uninitialize(Player model, IPlayerTopPanelView view)
        {
            // Each cache destroys its view before its field is nulled, and base.Uninitialize runs
            // last, so any base teardown that reads the view still finds the panel itself intact.
            _playerExperienceBarView.DestroyView();
            _playerExperienceBarView = null;

            _playerMoneyBarView.DestroyView();
            _playerMoneyBarView = null;

            _playerCrystalBarView.DestroyView();
            _playerCrystalBarView = null;

            _vehicleSaleInfoTopPanelView.DestroyView();
            _vehicleSaleInfoTopPanelView = null;

            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(Player model)
        {
            _playerExperienceBarView.UpdateViewCache();
            _playerMoneyBarView.UpdateViewCache();
            _playerCrystalBarView.UpdateViewCache();

            // Refreshed after the player caches; its key comes from
            // _model.Garage.SelectedVehicleInfo at this moment.
            _vehicleSaleInfoTopPanelView.UpdateViewCache();
        }

        protected override void SetViewFields(Player model)
        {
            _view.SetPlayerExperienceBarView(_playerExperienceBarView.View);
            _view.SetPlayerMoneyBarView(_playerMoneyBarView.View);
            _view.SetPlayerCrystalBarView(_playerCrystalBarView.View);
            _view.SetVehicleSaleInfoTopPanelView(_vehicleSaleInfoTopPanelView.View);

            // Fortune wheel values drive the advertisement button. Whether an ad can be shown also
            // depends on AdvertisementsManager readiness, via GetCanShowAdvertisementCommandData.
            _view.SetAdvertisementRemainTime(_model.FortuneWheel.RemainTime);
            _view.SetAdvertisementAvailableCount(_model.FortuneWheel.AvailableCount);
            _view.SetAdvertisementMaxAvailableCount(_model.FortuneWheel.MaxAvailableCount);
            _view.SetCanShowAdvertisement(GetCanShowAdvertisementCommandData());

            _view.GarageButton.SetNotificationContent(GetGarageNotificationActive(), GetGarageNotificationCount());
            // Back, bank and settings badges pass a count of 0; only their active flag matters,
            // and only the garage badge shows a number.
            _view.BackButton.SetNotificationContent(GetBackNotificationActive(), 0);
            _view.BankButton.SetNotificationContent(GetBankNotificationActive(), 0);
            _view.SettingsButton.SetNotificationContent(GetSettingsNotificationActive(), 0);

            // Visibility rules depend on each other: back is hidden whenever garage is shown, and
            // settings is shown only when both are hidden.
            _view.BackButton.SetActive(GetBackButtonActive());
            _view.BankButton.SetActive(GetBankButtonActive());
            _view.GarageButton.SetActive(GetGarageButtonActive());
            _view.SettingsButton.SetActive(GetSettingsButtonActive());
            _view.AdvertisementButton.SetActive(GetAdvertisementButtonActive());
        }

        protected override void SubscribeEvents(Player player, IPlayerTopPanelView view)
        {
            base.SubscribeEvents(player, view);

            player.Changed += OnPlayerChanged;
            player.Garage.Changed += OnGarageChanged;
            player.Garage.VehicleUnlocked += OnVehicleUnlocked;
            player.Garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;

            player.FortuneWheel.AvailableCountChanged += OnAvailableCountChanged;
            player.FortuneWheel.CanSpinChanged += OnCanSpinChanged;
            player.FortuneWheel.PassedTimeChanged += OnPassedTimeChanged;

            foreach (var vehiclesSaleInfo in player.Garage.VehiclesSaleInfos)
            {
                // One subscription per sale info present now; UnsubscribeEvents walks the same
                // collection to remove them.
                vehiclesSaleInfo.NewCountChanged += VehiclesSaleInfoOnNewCountChanged;
            }

            player.GameStore.IsShowedChanged += OnGameStoreIsShowedChanged;

            AdvertisementsManager.Instance.IsReadyChanged += OnAdvertisementsIsReadyChanged;

            GameInfo.GameStatusChanged += OnGameStatusChanged;

            // The same handler serves activate and deactivate because it rereads IsActive rather
            // than trusting which event fired.
            FsmHelper.FsmInfo.GameState.OnActivate += OnGameStateActiveChanged;
            FsmHelper.FsmInfo.GamePauseState.OnActivate += OnGamePauseStateActiveChanged;

            FsmHelper.FsmInfo.GameState.OnDeactivate += OnGameStateActiveChanged;
            FsmHelper.FsmInfo.GamePauseState.OnDeactivate += OnGamePauseStateActiveChanged;

            {
                // Walks the active path of nested state machines from the main one, subscribing
                // each until it reaches the empty machine or one that contains a dialog state;
                // that dialog machine itself is not subscribed. OnAnyActiveFsmAfterStateChanged
                // keeps this chain current as states change.
                var fsm = FsmHelper.FsmInfo.MainFsm;
                while (fsm != EmptyFiniteStateMachine.Instance &&
                       !fsm.States.Exists(s => s is IDialogState))
                {
                    fsm.AfterStateChanged += OnAnyActiveFsmAfterStateChanged;
                    fsm = fsm.CurrentState.NestedFsm;
                }
            }

            _view.BackButton.ButtonClicked += OnBackButtonClicked;
            _view.BankButton.ButtonClicked += OnBankButtonClicked;
            _view.GarageButton.ButtonClicked += OnGarageButtonClicked;
            _view.SettingsButton.ButtonClicked += OnSettingsButtonClicked;
            _view.AdvertisementButton.ButtonClicked += OnAdvertisementsButtonClicked;

            _view.ApplicationQuitButtonClicked += OnApplicationQuitButtonClicked;
        }

        protected override void UnsubscribeEvents(Player player, IPlayerTopPanelView view)
        {
            // Every subscription made in SubscribeEvents is removed here in the same grouping, so
            // handlers cannot fire after the presenter is unbound.
            player.Changed -= OnPlayerChanged;
            player.Garage.Changed -= OnGarageChanged;
            player.Garage.VehicleUnlocked -= OnVehicleUnlocked;
            player.Garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;

            player.FortuneWheel.AvailableCountChanged -= OnAvailableCountChanged;
            player.FortuneWheel.CanSpinChanged -= OnCanSpinChanged;
            player.FortuneWheel.PassedTimeChanged -= OnPassedTimeChanged;

            foreach (var vehiclesSaleInfo in player.Garage.VehiclesSaleInfos)
            {
                vehiclesSaleInfo.NewCountChanged -= VehiclesSaleInfoOnNewCountChanged;
            }

            _model.GameStore.IsShowedChanged -= OnGameStoreIsShowedChanged;

            AdvertisementsManager.Instance.IsReadyChanged -= OnAdvertisementsIsReadyChanged;

            GameInfo.GameStatusChanged -= OnGameStatusChanged;

            FsmHelper.FsmInfo.GameState.OnActivate -= OnGameStateActiveChanged;
            FsmHelper.FsmInfo.GamePauseState.OnActivate -= OnGamePauseStateActiveChanged;

            FsmHelper.FsmInfo.GameState.OnDeactivate -= OnGameStateActiveChanged;
            FsmHelper.FsmInfo.GamePauseState.OnDeactivate -= OnGamePauseStateActiveChanged;

            {
                // Same descent as in SubscribeEvents. It removes the handler from whatever chain
                // is active now, which matches the subscribed chain because
                // OnAnyActiveFsmAfterStateChanged re-hooks on every state change.
                var fsm = FsmHelper.FsmInfo.MainFsm;
                while (fsm != EmptyFiniteStateMachine.Instance &&
                       !fsm.States.Exists(s => s is IDialogState))
                {
                    fsm.AfterStateChanged -= OnAnyActiveFsmAfterStateChanged;
                    fsm = fsm.CurrentState.NestedFsm;
                }
            }

            _view.BackButton.ButtonClicked -= OnBackButtonClicked;
            _view.BankButton.ButtonClicked -= OnBankButtonClicked;
            _view.GarageButton.ButtonClicked -= OnGarageButtonClicked;
            _view.SettingsButton.ButtonClicked -= OnSettingsButtonClicked;
            _view.AdvertisementButton.ButtonClicked -= OnAdvertisementsButtonClicked;

            _view.ApplicationQuitButtonClicked -= OnApplicationQuitButtonClicked;

            base.UnsubscribeEvents(player, view);
        }
        
        /// <summary>
        /// If ads are not ready the result is an Error status regardless of the wheel; otherwise it
        /// is whatever the wheel's CanSpin command reports, which the view and the click handler
        /// both inspect.
        /// </summary>
        private ICommandData GetCanShowAdvertisementCommandData()
        {
            if (AdvertisementsManager.Instance.IsReady)
            {
                return _model.FortuneWheel.CanSpin().CommandData;
            }

            return CommandData.GetData(CommandStatus.Error);
        }

        private bool GetBankButtonActive()
        {
            // Requires the game state to be inactive and the advertisement button hidden; with
            // GetAdvertisementButtonActive returning true, this evaluates to false.
            return !FsmHelper.FsmInfo.GameState.IsActive && !GetAdvertisementButtonActive();
        }

        private bool GetBackButtonActive()
        {
            // Back and garage are exclusive: while the pause state shows the garage button, back
            // is always hidden.
            if (GetGarageButtonActive()) return false;

            var fsm = FsmHelper.FsmInfo.MainFsm;
            // Uses the same descent as the subscription code: the first machine on the active path
            // that can process a return makes back visible. Machines at or below the first
            // dialog-holding machine are not consulted.
            while (fsm != EmptyFiniteStateMachine.Instance &&
                   !fsm.States.Exists(s => s is IDialogState))
            {
                if (fsm.CanProcessReturnSelf)
                {
                    return true;
                }
                fsm = fsm.CurrentState.NestedFsm;
            }
            return false;
        }

        private bool GetGarageButtonActive()
        {
            return FsmHelper.FsmInfo.GamePauseState.IsActive;
        }

        private bool GetSettingsButtonActive()
        {
            return !GetGarageButtonActive() && !GetBackButtonActive();
        }

        private bool GetAdvertisementButtonActive()
        {
            return true;
        }

        protected ulong GetBackNotificationCount()
        {
            return 0;
        }

        protected ulong GetBankNotificationCount()
        {
            // Yields 1 until the store has been shown once, then 0. This makes the bank badge a
            // one-time hint.
            return (ulong)(_model.GameStore.IsShowed ? 0 : 1);
        }

        protected ulong GetSettingsNotificationCount()
        {
            return 0;
        }

        protected ulong GetGarageNotificationCount()
        {
            return _model.Garage.GetGarageNotificationCount();
        }

        protected bool GetGarageNotificationActive()
        {
            return GetGarageNotificationCount() != 0;
        }

        protected bool GetBackNotificationActive()
        {
            return GetBackNotificationCount() != 0;
        }

        protected bool GetBankNotificationActive()
        {
            // The bank badge also needs GameInfo.IsInGame, which is why OnGameStatusChanged
            // refreshes it.
            return GetBankNotificationCount() > 0 && GameInfo.IsInGame;
        }

        protected bool GetSettingsNotificationActive()
        {
            return GetSettingsNotificationCount() != 0;
        }

        protected long GetSpentExperience()
        {
            // Sums RequiredCards of the levels before CurrentLevelIndex; the index-based TakeWhile
            // stops at the first level at or past that index. Example: levels needing 10, 20 and
            // 30 with CurrentLevelIndex 2 give 30, and index 0 gives 0.
            return _model.Upgradable.Levels
                .TakeWhile((level, i) => i < _model.Upgradable.CurrentLevelIndex)
                .Sum(l => l.RequiredCards);
        }

        protected long GetTotalExperience()
        {
            // Continuing the example, 30 spent plus 5 collected after the last level gives 35.
            return GetSpentExperience() + _model.Upgradable.CollectedAfterLastLevel;
        }

        protected override void OnIsActiveChanged(bool isActive)
        {
            base.OnIsActiveChanged(isActive);
            // On becoming active, the sale info sub-view is pushed again so the panel shows the
            // current cached view.
            if (isActive)
            {
                _view.SetVehicleSaleInfoTopPanelView(_vehicleSaleInfoTopPanelView.View);
            }
        }

        protected virtual void OnPlayerChanged(object sender, EventArgs e)
        {
            // Any player change rewrites every field, unlike the other handlers, which touch only
            // what their event affects.
            SetViewFields();
        }

        protected virtual void OnGarageChanged(object sender, EventArgs eventArgs)
        {
            // The cache is refreshed before the setter runs so the view gets the sub-view for the
            // current selection.
            _vehicleSaleInfoTopPanelView.UpdateViewCache();

            SetViewField(() =>
            {
                _view.SetVehicleSaleInfoTopPanelView(_vehicleSaleInfoTopPanelView.View);
            });
        }

        protected virtual void OnVehicleInfoSelectionChanged(VehicleSaleInfo newVehicleSaleInfo, VehicleSaleInfo oldVehicleSaleInfo)
        {
            _vehicleSaleInfoTopPanelView.UpdateViewCache();

            SetViewField(() =>
            {
                _view.SetVehicleSaleInfoTopPanelView(_vehicleSaleInfoTopPanelView.View);

                // A new selection can change the garage notification count, so the badge is
                // refreshed together with the sale info view.
                _view.GarageButton.SetNotificationContent(GetGarageNotificationActive(), GetGarageNotificationCount());
            });
        }

        protected virtual void OnPassedTimeChanged(float passedTime)
        {
            SetViewField(() =>
            {
                _view.SetAdvertisementRemainTime(_model.FortuneWheel.RemainTime);
            });
        }

        /// <summary>
        /// The passed result is ignored; the value is recomputed so ad readiness is also taken into
        /// account.
        /// </summary>
        protected virtual void OnCanSpinChanged(CommandResult commandData)
        {
            SetViewField(() =>
            {
                _view.SetCanShowAdvertisement(GetCanShowAdvertisementCommandData());
            });
        }

        protected virtual void OnAvailableCountChanged(int availableCount)
        {
            SetViewField(() =>
            {
                _view.SetAdvertisementAvailableCount(_model.FortuneWheel.AvailableCount);
            });
        }

        protected virtual void OnAdvertisementsIsReadyChanged(bool isReady)
        {
            SetViewField(() =>
            {
                _view.SetCanShowAdvertisement(GetCanShowAdvertisementCommandData());
            });
        }

        protected virtual void VehiclesSaleInfoOnNewCountChanged(VehicleSaleInfo vehicleSaleInfo, int i)
        {
            SetViewField(() =>
            {
                _view.GarageButton.SetNotificationContent(GetGarageNotificationActive(), GetGarageNotificationCount());
            });
        }
        protected virtual void OnVehicleUnlocked(VehicleSaleInfo vehicleSaleInfo)
        {
            SetViewField(() =>
            {
                _view.GarageButton.SetNotificationContent(GetGarageNotificationActive(), GetGarageNotificationCount());
            });
        }

        protected virtual void OnGameStoreIsShowedChanged(bool b)
        {
            SetViewField(() =>
            {
                _view.BankButton.SetNotificationContent(GetBankNotificationActive(), 0);
            });
        }

        protected virtual void OnAnyActiveFsmAfterStateChanged(IState oldState, IState newState)
        {
            // Unhooks the chain under the state being left and hooks the chain under the state
            // entered. The machine that raised the event stays subscribed, so the handler set
            // always follows the active path.
            var fsm = oldState.NestedFsm;
            while (fsm != EmptyFiniteStateMachine.Instance &&
                   !fsm.States.Exists(s => s is IDialogState))
            {
                fsm.AfterStateChanged -= OnAnyActiveFsmAfterStateChanged;
                fsm = fsm.CurrentState.NestedFsm;
            }

            fsm = newState.NestedFsm;
            while (fsm != EmptyFiniteStateMachine.Instance &&
                   !fsm.States.Exists(s => s is IDialogState))
            {
                fsm.AfterStateChanged += OnAnyActiveFsmAfterStateChanged;
                fsm = fsm.CurrentState.NestedFsm;
            }

            // Only back and settings depend on which states are active in the nested machines.
            SetViewField(() =>
            {
                _view.BackButton.SetActive(GetBackButtonActive());
                _view.SettingsButton.SetActive(GetSettingsButtonActive());
            });
        }

        protected virtual void OnGamePauseStateActiveChanged()
        {
            // Pause state decides garage visibility, and back and settings derive from it, so all
            // three are recomputed together.
            SetViewField(() =>
            {
                _view.GarageButton.SetActive(GetGarageButtonActive());
                _view.BackButton.SetActive(GetBackButtonActive());
                _view.SettingsButton.SetActive(GetSettingsButtonActive());
            });
        }

        protected virtual void OnGameStateActiveChanged()
        {
            SetViewField(() =>
            {
                // Of the visibility rules, only the bank button reads GameState.
                _view.BankButton.SetActive(GetBankButtonActive());
            });
        }

        protected virtual void OnGameStatusChanged(GameStatus newGameStatus, GameStatus oldGameStatus)
        {
            SetViewField(() =>
            {
                // A change of game status changes GameInfo.IsInGame for the bank badge, and the
                // garage badge is refreshed at the same time.
                _view.BankButton.SetNotificationContent(GetBankNotificationActive(), 0);
                _view.GarageButton.SetNotificationContent(GetGarageNotificationActive(), GetGarageNotificationCount());
            });
        }

        protected virtual void OnAdvertisementsButtonClicked()
        {
            // The check is made again at click time, since readiness or the wheel may have changed
            // since the view was last updated.
            var canShowAdvertisement = GetCanShowAdvertisementCommandData();
            if (canShowAdvertisement.IsOk())
            {
                // Only Finished or Skipped results execute the spin; any other show result is
                // filtered out and does nothing.
                AdvertisementsManager.Instance.ShowVideoAds(false)
                    .Where((r) => r == AdsShowResult.Finished || r == AdsShowResult.Skipped)
                    .Subscribe((r) =>
                    {
                        _model.FortuneWheel.CanSpin().Execute(false);
                    });
            }
            else
            {
                // When the check fails, the warning text key is built from the failing command
                // data, so each failure status can map to its own message.
                GameEventSystem.Instance.AddEvent(new WarningMessageEvent(StoreKeyBuilder.BuildTopPanelWatchAdButtonKey(canShowAdvertisement)));
            }
        }

        protected virtual void OnBackButtonClicked()
        {
            // The two tooltip dialogs are closed before the back event is queued, so they are not
            // left open over the screen being returned to.
            GameEventSystem.Instance.AddEvent(
                new CloseDialogControlEvent(DialogType.VehicleComponentMenuTooltip));
            GameEventSystem.Instance.AddEvent(
                new CloseDialogControlEvent(DialogType.MissionMenuTooltip));

            GameEventSystem.Instance.AddEvent(
                new BackButtonClickEvent());
        }

        protected virtual void OnBankButtonClicked()
        {
            // While the one-time bank badge is showing, the store opens on the Cards page;
            // otherwise it opens on Money.
            if (GetBankNotificationActive())
            {
                GameEventSystem.Instance.AddEvent(
                    new StoreButtonClickEvent(StoreViewState.Cards));
            }
            else
            {
                GameEventSystem.Instance.AddEvent(
                    new StoreButtonClickEvent(StoreViewState.Money));    
            }
        }

        protected virtual void OnGarageButtonClicked()
        {
            // Same tooltip closing as the back button, done before the garage event is queued.
            GameEventSystem.Instance.AddEvent(
                new CloseDialogControlEvent(DialogType.VehicleComponentMenuTooltip));
            GameEventSystem.Instance.AddEvent(
                new CloseDialogControlEvent(DialogType.MissionMenuTooltip));

            GameEventSystem.Instance.AddEvent(
                new GarageButtonClickEvent());
        }

        protected virtual void OnSettingsButtonClicked()
        {
            GameEventSystem.Instance.AddEvent(
                new SettingsButtonClickEvent());
        }

        protected virtual void OnApplicationQuitButtonClicked()
        {
            // A quit request acts as back if possible, else as garage, and asks for quit
            // confirmation only when neither button is visible. The two are never both visible,
            // because back is hidden while garage is shown.
            if (GetBackButtonActive())
            {
                OnBackButtonClicked();
            }
            else if (GetGarageButtonActive())
            {
                OnGarageButtonClicked();
            }
            else
            {
                GameEventSystem.Instance.AddEvent(
                    new ShowConfirmApplicationQuitDialogControlEvent());
            }
        }
    }
}
