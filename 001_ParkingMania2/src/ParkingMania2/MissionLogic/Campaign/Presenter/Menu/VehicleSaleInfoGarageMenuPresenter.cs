/*
 * Presents a single vehicle's card in the garage menu. The card shows its preview object and level
 * bar, lock and selection state, parameters, health and breakdown timers, card progress toward the
 * next level, star level, two notification badges and whether it can be purchased. Initialize
 * creates two single-view caches bound to the model, and Uninitialize destroys them. SetViewFields
 * pushes the whole state at once, while each subscribed event refreshes only the fields it affects
 * through SetViewField; the model's Changed event triggers a full redraw. Besides the model, the
 * presenter listens to each vehicle component's upgradable levels and to four events of the
 * current player from PlayerManager, attaching and detaching the same handlers in SubscribeEvents
 * and UnsubscribeEvents. Pressing the select button queues either a select event or a purchase
 * dialog event.
 */
using System;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.Events;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Campaign.Presenter.Menu
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class VehicleSaleInfoGarageMenuPresenter : AbstractPresenter<VehicleSaleInfo, IVehicleSaleInfoGarageMenuView>
    {
        /// <summary>
        /// Each cache holds one child view keyed to the same VehicleSaleInfo as this presenter.
        /// </summary>
        protected ViewCache<VehicleSaleInfo, IVehicleObjectPreviewView> _vehicleObjectPreviewView;
        protected ViewCache<VehicleSaleInfo, IVehicleSaleInfoLevelBarGarageMenuView> _vehicleSaleInfoLevelBarView;

        public VehicleSaleInfoGarageMenuPresenter(IVehicleSaleInfoGarageMenuView view)
            : base(view)
        { }
        protected override void Initialize(VehicleSaleInfo model, IVehicleSaleInfoGarageMenuView view)
        {
            base.Initialize(model, view);
            // The delegates return _model, so each cache resolves its view for whatever model the
            // presenter holds when it updates.
            _vehicleObjectPreviewView = new ViewCache<VehicleSaleInfo, IVehicleObjectPreviewView>(() => _model);
            _vehicleSaleInfoLevelBarView = new ViewCache<VehicleSaleInfo, IVehicleSaleInfoLevelBarGarageMenuView>(() => _model);
        }
        protected override void Uninitialize(VehicleSaleInfo model, IVehicleSaleInfoGarageMenuView view)
        {
            // There is no null check, so this requires a matching Initialize to have run first.
            _vehicleObjectPreviewView.DestroyView();
            _vehicleObjectPreviewView = null;
            _vehicleSaleInfoLevelBarView.DestroyView();
            _vehicleSaleInfoLevelBarView = null;
            base.Uninitialize(model, view);
        }
        protected override void UpdateViewCache(VehicleSaleInfo model)
        {
            _vehicleObjectPreviewView.UpdateViewCache();
            _vehicleSaleInfoLevelBarView.UpdateViewCache();
        }
        protected override void SetViewFields(VehicleSaleInfo model)
        {
            _view.SetCarId(model.Id);
            _view.SetVehicleObjectPreviewView(_vehicleObjectPreviewView.View);
            _view.SetIsSelected(model.IsSelected);
            // A vehicle whose upgrade level index is 0 is shown as locked; index 1 or higher shows
            // it unlocked.
            _view.SetIsLocked(model.Upgradable.CurrentLevelIndex == 0);
            _view.SetVehicleParams(model.VehicleParams);
            _view.SetHealth(model.Health);
            // The no-argument overload is used for a full redraw, while OnHealthChanged passes the
            // event's new health value.
            _view.SetHealthPoints(_model.GetHealthPoints());
            // The luxury bonus is the Luxury vehicle parameter as returned by
            // GetCeilScaledParameter.
            _view.SetBonusForLuxury(_model.VehicleParams.GetCeilScaledParameter(VehicleParameterType.Luxury));
            _view.SetIsBroken(model.IsBrokenForGui);
            _view.SetBrokenTotalTime(model.BrokenTotalTime);
            _view.SetBrokenRemainTime(model.BrokenRemainTime);
            _view.SetRemainCardsToNextLevel(model.Upgradable.RemainToNextLevel);
            _view.SetRequiredCardToNextLevel(model.Upgradable.RequiredToNextLevel);
            _view.SetCollectedCardToNextLevel(model.Upgradable.CollectedAfterLastLevel);
            _view.SetCurrentLevel(model.VehicleStarCount);
            _view.SetMaxLevel(model.VehicleStarMaxCount);
            // The flag and the count both come from the model's NewCount: a NewCount of 3 shows
            // the badge with 3, and 0 hides it.
            _view.SetUpgradeNotificationActive(GetUpgradeNotificationActive(), GetNewUpgradeCount());
            // The possible-upgrade badge is computed by the player's garage for this vehicle.
            // GetUpgradePossibleUpgradeActive and GetUpgradePossibleUpgradeCount each query it
            // separately.
            _view.SetUpgradePossibleUpgradeActive(GetUpgradePossibleUpgradeActive(), GetUpgradePossibleUpgradeCount());
            // CanPurchase is evaluated at redraw time, and only its CommandData is passed to the
            // view.
            _view.SetCanPurchaseCommandData(_model.CardPurchase.CanPurchase().CommandData);
            _view.SetVehicleSaleInfoLevelBarView(_vehicleSaleInfoLevelBarView.View);
            _view.SetIsShowed(model.IsNew);

        }
        protected override void SubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoGarageMenuView view)
        {
            base.SubscribeEvents(model, view);
            _model.Changed += OnChanged;
            _model.SelectionChanged += OnSelectionChanged;
            _model.ParamsChanged += OnParamsChanged;
            _model.HealthChanged += OnHealthChanged;
            _model.VehicleBrokenForGuiChange += OnVehicleBrokenChange;
            _model.Upgradable.LevelChanged += OnUpgradableLevelChanged;
            _model.Upgradable.CardsCollectedChanged += OnUpgradableCardsCollectedChanged;
            _model.Unlocked += OnUnlocked;
            _model.NewCountChanged += OnNewCountChanged;
            _model.IsNewChanged += OnIsNewChanged;
            _model.CardPurchase.CanPurchaseChanged += OnCardPurchaseCanPurchaseChanged;

            // A component's level or potential level can change the garage's possible-upgrade
            // count, so both events refresh that badge.
            foreach (var vehicleComponent in model.Components)
            {
                vehicleComponent.Upgradable.LevelChanged += OnCategoryUpgradableLevelChanged;
                vehicleComponent.Upgradable.PotentialLevelChanged += OnCategoryUpgradablePotentialLevelChanged;
            }

            view.SelectButton.ButtonClicked += OnSelectButtonClick;

            // The player is read from the PlayerManager singleton, and these four events only
            // re-evaluate the new-items badge.
            var player = PlayerManager.Instance.Player;
            player.MissionsPassedChanged += OnPlayerMissionsPassedChanged;
            player.LevelChanged += OnPlayerLevelChanged;
            player.AfterMoneyChanged += OnPlayerAfterMoneyChanged;
            player.CardsGrantedChanged += OnPlayerCardsGrantedChanged;
        }
        protected override void UnsubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoGarageMenuView view)
        {
            base.UnsubscribeEvents(model, view);
            _model.Changed -= OnChanged;
            _model.SelectionChanged -= OnSelectionChanged;
            _model.ParamsChanged -= OnParamsChanged;
            _model.HealthChanged -= OnHealthChanged;
            _model.VehicleBrokenForGuiChange -= OnVehicleBrokenChange;
            _model.Upgradable.LevelChanged -= OnUpgradableLevelChanged;
            _model.Upgradable.CardsCollectedChanged -= OnUpgradableCardsCollectedChanged;
            _model.Unlocked -= OnUnlocked;
            _model.NewCountChanged -= OnNewCountChanged;
            _model.IsNewChanged -= OnIsNewChanged;
            _model.CardPurchase.CanPurchaseChanged -= OnCardPurchaseCanPurchaseChanged;

            foreach (var vehicleComponent in model.Components)
            {
                vehicleComponent.Upgradable.LevelChanged -= OnCategoryUpgradableLevelChanged;
                vehicleComponent.Upgradable.PotentialLevelChanged -= OnCategoryUpgradablePotentialLevelChanged;
            }

            view.SelectButton.ButtonClicked -= OnSelectButtonClick;

            // The singleton is read again here to detach the four handlers attached in
            // SubscribeEvents.
            var player = PlayerManager.Instance.Player;
            player.MissionsPassedChanged -= OnPlayerMissionsPassedChanged;
            player.LevelChanged -= OnPlayerLevelChanged;
            player.AfterMoneyChanged -= OnPlayerAfterMoneyChanged;
            player.CardsGrantedChanged -= OnPlayerCardsGrantedChanged;
        }
        /// <summary>
        /// A locked vehicle yields the VehicleIsLocked status; any other vehicle yields Ok.
        /// </summary>
        protected ICommandData GetCanSelected()
        {
            if (_model.IsLocked)
            {
                return CommandData.GetData(CommandStatus.VehicleIsLocked);
            }
            return CommandData.Ok;
        }
        protected bool GetUpgradeNotificationActive()
        {
            return GetNewUpgradeCount() != 0;
        }
        protected ulong GetNewUpgradeCount()
        {
            // The int NewCount is cast to uint and then widened to ulong for the view, so a
            // NewCount of 4 becomes 4.
            return (uint)_model.NewCount;
        }
        protected bool GetUpgradePossibleUpgradeActive()
        {
            return GetUpgradePossibleUpgradeCount() != 0;
        }
        protected ulong GetUpgradePossibleUpgradeCount()
        {
            return PlayerManager.Instance.Player.Garage.GetPossibleUpgradeCount(_model);
        }

        protected virtual void OnSelectButtonClick()
        {
            // The presenter does not change the selection itself; it queues the event, and the
            // view is updated later by OnSelectionChanged.
            var canSelected = GetCanSelected();
            if (canSelected.IsOk())
            {
                GameEventSystem.Instance.AddEvent(new SelectVehicleControlEvent(_model));
            }
            else
            {
                // For a locked vehicle, the confirm dialog receives the vehicle's CardPurchase
                // instead of selecting it.
                GameEventSystem.Instance.AddEvent(new ShowConfirmVehiclePurchaseDialogControlEvent(_model.CardPurchase));
            }

        }
        protected virtual void OnSelectionChanged(object sender, EventArgs eventArgs)
        {
            SetViewField(() =>
            {
                // The selection state and the new-items badge are refreshed together.
                _view.SetIsSelected(_model.IsSelected);
                _view.SetUpgradeNotificationActive(GetUpgradeNotificationActive(), GetNewUpgradeCount());
            });
        }

        protected virtual void OnParamsChanged(object sender, SingleEventArgs<VehicleParameters> singleEventArgs)
        {
            SetViewField(() =>
            {
                _view.SetVehicleParams(_model.VehicleParams);
                _view.SetUpgradeNotificationActive(GetUpgradeNotificationActive(), GetNewUpgradeCount());
                _view.SetBonusForLuxury(_model.VehicleParams.GetCeilScaledParameter(VehicleParameterType.Luxury));
            });
        }
        protected virtual void OnVehicleBrokenChange(object sender, EventArgs eventArgs)
        {
            SetViewField(() =>
            {
                _view.SetBrokenTotalTime(_model.BrokenTotalTime);
                _view.SetIsBroken(_model.IsBrokenForGui);
                _view.SetUpgradeNotificationActive(GetUpgradeNotificationActive(), GetNewUpgradeCount());
            });
        }
        /// <summary>
        /// Health points are computed from the event's newValue, while the health value itself and
        /// the remaining broken time are read from the model.
        /// </summary>
        protected virtual void OnHealthChanged(VehicleSaleInfo vehicleSaleInfo, float newValue, float oldValue)
        {
            SetViewField(() =>
            {
                _view.SetHealth(_model.Health);
                _view.SetHealthPoints(_model.GetHealthPoints(newValue));
                _view.SetBrokenRemainTime(_model.BrokenRemainTime);
                _view.SetUpgradeNotificationActive(GetUpgradeNotificationActive(), GetNewUpgradeCount());
            });
        }
        /// <summary>
        /// Delegates to the base parameterless SetViewFields, which redraws every field.
        /// </summary>
        protected virtual void OnChanged(object sender, EventArgs eventArgs)
        {
            SetViewFields();
        }
        protected virtual void OnUpgradableCardsCollectedChanged(int cardsCollected)
        {
            SetViewField(() =>
            {
                _view.SetRemainCardsToNextLevel(_model.Upgradable.RemainToNextLevel);
                _view.SetRequiredCardToNextLevel(_model.Upgradable.RequiredToNextLevel);
                _view.SetCollectedCardToNextLevel(_model.Upgradable.CollectedAfterLastLevel);
            });
        }
        /// <summary>
        /// A level change can move CurrentLevelIndex off 0, so the lock state, star level and card
        /// progress are all refreshed together.
        /// </summary>
        protected virtual void OnUpgradableLevelChanged(int level)
        {
            SetViewField(() =>
            {
                _view.SetIsLocked(_model.Upgradable.CurrentLevelIndex == 0);
                _view.SetCurrentLevel(_model.VehicleStarCount);
                _view.SetRemainCardsToNextLevel(_model.Upgradable.RemainToNextLevel);
                _view.SetRequiredCardToNextLevel(_model.Upgradable.RequiredToNextLevel);
                _view.SetCollectedCardToNextLevel(_model.Upgradable.CollectedAfterLastLevel);
                _view.SetUpgradeNotificationActive(GetUpgradeNotificationActive(), GetNewUpgradeCount());
            });
        }
        protected virtual void OnNewCountChanged(VehicleSaleInfo vehicleSaleInfo, int i)
        {
            SetViewField(() =>
            {
                _view.SetUpgradeNotificationActive(GetUpgradeNotificationActive(), GetNewUpgradeCount());
            });
        }
        protected virtual void OnIsNewChanged(bool b)
        {
            SetViewField(() =>
            {
                _view.SetIsShowed(_model.IsNew);
                _view.SetUpgradeNotificationActive(GetUpgradeNotificationActive(), GetNewUpgradeCount());
            });
        }
        /// <summary>
        /// The argument is not used; CanPurchase is queried again so the view gets the current
        /// CommandData.
        /// </summary>
        protected virtual void OnCardPurchaseCanPurchaseChanged(CommandResult commandResult)
        {
            SetViewField(() =>
            {
                _view.SetCanPurchaseCommandData(_model.CardPurchase.CanPurchase().CommandData);
            });
        }
        protected virtual void OnCategoryUpgradablePotentialLevelChanged(int newPotenrialLevelIndex, int oldPotentialLevelIndex)
        {
            SetViewField(() =>
            {
                _view.SetUpgradePossibleUpgradeActive(GetUpgradePossibleUpgradeActive(), GetUpgradePossibleUpgradeCount());
            });
        }
        /// <summary>
        /// Like the potential-level handler, this refreshes only the possible-upgrade badge.
        /// </summary>
        protected virtual void OnCategoryUpgradableLevelChanged(int currentLevelIndex)
        {
            SetViewField(() =>
            {
                _view.SetUpgradePossibleUpgradeActive(GetUpgradePossibleUpgradeActive(), GetUpgradePossibleUpgradeCount());
            });
        }
        protected virtual void OnUnlocked(object sender, EventArgs e)
        {
            SetViewField(() =>
            {
                _view.SetUpgradeNotificationActive(GetUpgradeNotificationActive(), GetNewUpgradeCount());
            });
        }
        /// <summary>
        /// This and the other player handlers below refresh only the new-items badge.
        /// </summary>
        protected virtual void OnPlayerCardsGrantedChanged(ICard card, long l, long l1)
        {
            SetViewField(() =>
            {
                _view.SetUpgradeNotificationActive(GetUpgradeNotificationActive(), GetNewUpgradeCount());
            });
        }
        protected virtual void OnPlayerAfterMoneyChanged(long l, long l1)
        {
            SetViewField(() =>
            {
                _view.SetUpgradeNotificationActive(GetUpgradeNotificationActive(), GetNewUpgradeCount());
            });
        }
        protected virtual void OnPlayerLevelChanged(long l)
        {
            SetViewField(() =>
            {
                _view.SetUpgradeNotificationActive(GetUpgradeNotificationActive(), GetNewUpgradeCount());
            });
        }
        protected virtual void OnPlayerMissionsPassedChanged(long l, long l1)
        {
            SetViewField(() =>
            {
                _view.SetUpgradeNotificationActive(GetUpgradeNotificationActive(), GetNewUpgradeCount());
            });
        }
    }
}
