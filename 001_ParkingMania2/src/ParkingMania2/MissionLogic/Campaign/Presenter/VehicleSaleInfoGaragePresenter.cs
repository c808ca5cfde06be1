/*
 * Drives a garage vehicle info view from a VehicleSaleInfo model. Initialize and SetViewFields
 * push lock, purchase, health, breakage, selection and parameter values, and each event handler
 * refreshes only the part it concerns. It watches the two garage upgrade FSM states to decide
 * whether parameters are shown. It also follows whichever component is selected, so that level and
 * unlock changes refresh the preview built by GetVehicleUpgradeParameters. SubscribeEvents and
 * UnsubscribeEvents must stay symmetric, including the per-component handlers that
 * OnSelectedComponentChanged moves.
 */
using System;
using DG.Tweening;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View;
using UnityEngine;
using Random = UnityEngine.Random;


namespace ParkingMania2.MissionLogic.Campaign.Presenter
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
public class VehicleSaleInfoGaragePresenter : AbstractPresenter<VehicleSaleInfo, IVehicleSaleInfoGarageView>
{
public VehicleSaleInfoGaragePresenter(IVehicleSaleInfoGarageView view) : base(view) {
}
/// <summary>
/// Sets the fixed ranges first (garage-wide min/max, store, and per-vehicle min/max), then the
/// current and preview values that are read against those ranges.
/// </summary>
protected override void Initialize(VehicleSaleInfo model, IVehicleSaleInfoGarageView view) {
base.Initialize(model, view);
// Parameters are visible while either the full or the fast upgrades state is active; the same
// expression is re-evaluated on every state change.
view.SetIsVehicleParamsVisible(
FsmHelper.FsmInfo.GarageUpgradesViewState.IsActive ||
FsmHelper.FsmInfo.GarageFastUpgradesViewState.IsActive);
view.SetGarageMinVehicleParams(PlayerManager.Instance.Player.Garage.MinGarageVehicleParams);
view.SetGarageMaxVehicleParams(PlayerManager.Instance.Player.Garage.MaxGarageVehicleParams);
view.SetStoreVehicleParams(_model.StoreVehicleParams);
view.SetMinVehicleParams(_model.MinVehicleParams);
view.SetMaxVehicleParams(_model.MaxVehicleParams);
view.SetVehicleUpgradeParameters(_model.VehicleParams, GetVehicleUpgradeParameters(), true);
// The same params are passed as both old and new, so nothing is shown as changed at start.
view.SetVehicleParams(model.VehicleParams, model.VehicleParams, true);
}
protected override void UpdateViewCache(VehicleSaleInfo model) {
}
protected override void SetViewFields(VehicleSaleInfo model) {
_view.SetIsVehicleParamsVisible(
FsmHelper.FsmInfo.GarageUpgradesViewState.IsActive ||
FsmHelper.FsmInfo.GarageFastUpgradesViewState.IsActive);
// The preview is recomputed on every full refresh because the selected component or its level may
// have changed since Initialize.
_view.SetVehicleUpgradeParameters(_model.VehicleParams, GetVehicleUpgradeParameters(), true);
_view.SetVehicleParams(model.VehicleParams, model.VehicleParams, true);

_view.SetLocked(model.IsLocked);
_view.SetVehicleName(model.Id);
_view.SetIsPurchased(model.IsPurchased);
_view.SetHealth(_model.Health);
_view.SetIsSelected(model.IsSelected);
_view.SetIsBroken(model.IsBrokenForGui);
_view.SetBrokenTotalTime(model.BrokenTotalTime);
_view.SetBrokenRemainTime(model.BrokenRemainTime);
_view.SetActive(model.IsSelected);
}
/// <summary>
/// Base subscriptions come first here and base unsubscription comes last below, so the two methods
/// unwind in mirror order.
/// </summary>
protected override void SubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoGarageView view) {
base.SubscribeEvents(model, view);
model.VehicleBrokenForGuiChange += OnVehicleBrokenChange;
model.Purchased += OnVehicleSaleInfoPurchased;
model.Unlocked += OnVehicleSaleInfoUnlocked;
model.Changed += OnChanged;
model.ParamsChanged += OnVehicleParamsChanged;
model.HealthChanged += OnHealthChanged;
model.SelectionChanged += OnSelectionChanged;
model.SelectedComponentChanged += OnSelectedComponentChanged;
// Only the component selected at this moment is hooked; later selections are rewired by
// OnSelectedComponentChanged, so UnsubscribeEvents finds the handlers on whatever component is
// then selected.
if (model.SelectedComponent != null) {
model.SelectedComponent.Upgradable.LevelChanged += OnSelectedComponentUpgradableLevelChanged;
model.SelectedComponent.Unlocked += OnSelectedComponentUnlocked;
}
_view.SpeedUpRepairButtonClicked += OnSpeedUpRepairButtonClicked;

// One handler serves activation and deactivation of both states, since visibility depends on both.
FsmHelper.FsmInfo.GarageUpgradesViewState.OnActivate += OnGarageUpgradesViewStateActivate;
FsmHelper.FsmInfo.GarageUpgradesViewState.OnDeactivate += OnGarageUpgradesViewStateActivate;
FsmHelper.FsmInfo.GarageFastUpgradesViewState.OnActivate += OnGarageUpgradesViewStateActivate;
FsmHelper.FsmInfo.GarageFastUpgradesViewState.OnDeactivate += OnGarageUpgradesViewStateActivate;
}
protected override void UnsubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoGarageView view) {
FsmHelper.FsmInfo.GarageUpgradesViewState.OnActivate -= OnGarageUpgradesViewStateActivate;
FsmHelper.FsmInfo.GarageUpgradesViewState.OnDeactivate -= OnGarageUpgradesViewStateActivate;
FsmHelper.FsmInfo.GarageFastUpgradesViewState.OnActivate -= OnGarageUpgradesViewStateActivate;
FsmHelper.FsmInfo.GarageFastUpgradesViewState.OnDeactivate -= OnGarageUpgradesViewStateActivate;

model.VehicleBrokenForGuiChange -= OnVehicleBrokenChange;
model.Purchased -= OnVehicleSaleInfoPurchased;
model.Unlocked -= OnVehicleSaleInfoUnlocked;
model.Changed -= OnChanged;
model.ParamsChanged -= OnVehicleParamsChanged;
model.HealthChanged -= OnHealthChanged;
model.SelectionChanged -= OnSelectionChanged;
model.SelectedComponentChanged -= OnSelectedComponentChanged;
if (model.SelectedComponent != null) {
model.SelectedComponent.Upgradable.LevelChanged -= OnSelectedComponentUpgradableLevelChanged;
model.SelectedComponent.Unlocked -= OnSelectedComponentUnlocked;
}
_view.SpeedUpRepairButtonClicked -= OnSpeedUpRepairButtonClicked;
base.UnsubscribeEvents(model, view);
}
/// <summary>
/// Returns the parameters to preview for the selected component. If unlocked, it swaps the current
/// level's contribution for the next one. For example, vehicle speed 50, current level +5 and next
/// level +8 give 50 - 5 + 8 = 53. At max level, NextLevel is null and LastLevel is used.
/// </summary>
protected VehicleParameters GetVehicleUpgradeParameters() {
var vehicleComponent = _model.SelectedComponent;
if (vehicleComponent != null && !vehicleComponent.IsLocked) {
var oldParams = vehicleComponent.Upgradable.CurrentLevel != null
? vehicleComponent.Upgradable.CurrentLevel.LevelParams
: new VehicleParameters();
var newParams = vehicleComponent.Upgradable.NextLevel == null
? vehicleComponent.Upgradable.LastLevel.LevelParams
: vehicleComponent.Upgradable.NextLevel.LevelParams;
var vehicleParameters = vehicleComponent.Vehicle.VehicleParams - oldParams + newParams;
return vehicleParameters;
}
// For a locked component, the current level's params are added on top of the vehicle's own. For
// example, 50 + 5 = 55. A freshly constructed VehicleParameters stands in when there is no current
// level.
if (vehicleComponent != null && vehicleComponent.IsLocked) {
var oldParams = vehicleComponent.Upgradable.CurrentLevel != null
? vehicleComponent.Upgradable.CurrentLevel.LevelParams
: new VehicleParameters();
var vehicleParameters = vehicleComponent.Vehicle.VehicleParams + oldParams;
return vehicleParameters;
}
// With no selected component, the preview equals the model's own params.
return _model.VehicleParams;
}
/// <summary>
/// On activation, parameters are reset with false as the final flag, where Initialize passes true.
/// City items owned by this model are then handed to ArrangeItems.
/// </summary>
protected override void OnIsActiveChanged(bool isActive) {
base.OnIsActiveChanged(isActive);
if (isActive) {
_view.SetVehicleParams(_model.VehicleParams, _model.VehicleParams, false);
_model.ArrangeItems(PlayerManager.Instance.Player.City.GetItemsByOwner(_model));
}
}
protected virtual void OnChanged(object sender, EventArgs e) {
SetViewFields();
}
protected virtual void OnVehicleBrokenChange(object sender, EventArgs eventArgs) {
SetViewField(() => {
_view.SetIsBroken(_model.IsBrokenForGui);
_view.SetBrokenTotalTime(_model.BrokenTotalTime);
_view.SetBrokenRemainTime(_model.BrokenRemainTime);
});
}
protected virtual void OnVehicleSaleInfoUnlocked(object sender, EventArgs args) {
SetViewField(() => {
_view.SetLocked(_model.IsLocked);
});
}
protected virtual void OnVehicleSaleInfoPurchased(object sender, EventArgs e) {
SetViewField(() => {
_view.SetIsPurchased(_model.IsPurchased);
});
}
protected virtual void OnHealthChanged(VehicleSaleInfo vehicleSaleInfo, float newValue, float oldValue) {
SetViewField(() => {
_view.SetHealth(_model.Health);
_view.SetBrokenRemainTime(_model.BrokenRemainTime);
});
}
protected virtual void OnGarageUpgradesViewStateActivate() {
SetViewField(() => {
_view.SetIsVehicleParamsVisible(
FsmHelper.FsmInfo.GarageUpgradesViewState.IsActive ||
FsmHelper.FsmInfo.GarageFastUpgradesViewState.IsActive);
});
}
/// <summary>
/// The event carries the params from before the change, so the view gets a real old/new pair,
/// unlike Initialize.
/// </summary>
protected virtual void OnVehicleParamsChanged(object sender, SingleEventArgs<VehicleParameters> oldVehicleParams) {
SetViewField(() => {
_view.SetVehicleUpgradeParameters(_model.VehicleParams, GetVehicleUpgradeParameters(), false);
_view.SetVehicleParams(oldVehicleParams.Data, _model.VehicleParams, true);
});
}
/// <summary>
/// Unlike the other handlers, this writes to the view directly rather than through SetViewField.
/// </summary>
protected virtual void OnSelectionChanged(object sender, EventArgs eventArgs) {
_view.SetIsSelected(_model.IsSelected);
_view.SetActive(_model.IsSelected);
}
/// <summary>
/// Moves the level and unlock handlers from the old component to the new one; either side may be
/// null.
/// </summary>
protected virtual void OnSelectedComponentChanged(VehicleComponent newVehicleComponent, VehicleComponent oldVehicleComponent) {
if (oldVehicleComponent != null) {
oldVehicleComponent.Upgradable.LevelChanged -= OnSelectedComponentUpgradableLevelChanged;
oldVehicleComponent.Unlocked -= OnSelectedComponentUnlocked;
}
if (newVehicleComponent != null) {
newVehicleComponent.Upgradable.LevelChanged += OnSelectedComponentUpgradableLevelChanged;
newVehicleComponent.Unlocked += OnSelectedComponentUnlocked;
}
SetViewField(() => {
_view.SetVehicleUpgradeParameters(_model.VehicleParams, GetVehicleUpgradeParameters(), true);
});
}
protected virtual void OnSelectedComponentUpgradableLevelChanged(int level) {
SetViewField(() => {
_view.SetVehicleUpgradeParameters(_model.VehicleParams, GetVehicleUpgradeParameters(), false);
});
}
protected virtual void OnSelectedComponentUnlocked(object sender, EventArgs eventArgs) {
SetViewField(() => {
_view.SetVehicleUpgradeParameters(_model.VehicleParams, GetVehicleUpgradeParameters(), false);
});
}
/// <summary>
/// The repair speed-up itself is not done here; a control event is posted for the game event system
/// to handle.
/// </summary>
protected virtual void OnSpeedUpRepairButtonClicked() {
GameEventSystem.Instance.AddEvent(new ShowSpeedUpRepairDialogControlEvent());
}
}
}
