/*
 * Binds a garage upgrade button to a VehicleUpgrade model. It fills the view from the model,
 * refreshes parts of it on model and category events, and turns enable clicks into game events.
 * Skins get extra handling through the VehicleSkin cast for their own use-random flag. The
 * category's use-random flag marks the button inactive.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.MissionLogic.Campaign.Presenter
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
public class VehicleUpgradeButtonPresenter : AbstractPresenter<VehicleUpgrade, IVehicleUpgradeButtonView>, IVehicleUpgradeButtonPresenter
{
public VehicleUpgradeButtonPresenter(IVehicleUpgradeButtonView view) : base(view) {
}
protected override void UpdateViewCache(VehicleUpgrade model) {
}
protected override void SetViewFields(VehicleUpgrade model) {
_view.SetCarId(model.CarId);
_view.SetUpgradeId(model.UpgradeId);
_view.SetUpgradeType(model.UpgradeType);
_view.SetUpgradeParams(model.UpgradeParams);
_view.SetColorIndex(model.SelectedColorIndex);
_view.SetEnabled(model.IsEnabled);
_view.SetLocked(model.IsLocked);
_view.SetIsShowed(model.IsShowed);
// The notification shows for upgrades that are unlocked and not yet marked showed.
_view.SetNotificationActive(GetNotificationActive(), GetNewCount());

var vehicleSkin = model as VehicleSkin;
_view.SetIsUseRandom(vehicleSkin != null && vehicleSkin.IsUseRandom);

// Inactive follows the category's use-random flag, independent of the skin's own flag set just
// above.
_view.SetIsInactive(model.UpgradeCategory.IsUseRandom);
}
protected override void SubscribeEvents(VehicleUpgrade model, IVehicleUpgradeButtonView view) {
base.SubscribeEvents(model, view);
model.Changed += OnVehicleUpgradeChanged;
model.Unlocked += OnVehicleUpgradeUnlocked;
model.EnabledChanged += OnEnabledChanged;
model.IsShowedChanged += OnIsShowedChanged;
model.SelectedColorIndexChanged += OnSelectedColorIndexChanged;
// The category handler must be removed in UnsubscribeEvents, so the category is left without a
// handler for this presenter.
model.UpgradeCategory.IsUseRandomChanged += UpgradeCategoryOnIsUseRandomChanged;
if (model is VehicleSkin) {
((VehicleSkin)model).IsUseRandomChanged += OnIsUseRandomChanged;
}
view.EnableButtonClicked += OnEnableButtonClicked;
}
protected override void UnsubscribeEvents(VehicleUpgrade model, IVehicleUpgradeButtonView view) {
model.Changed -= OnVehicleUpgradeChanged;
model.Unlocked -= OnVehicleUpgradeUnlocked;
model.EnabledChanged -= OnEnabledChanged;
model.IsShowedChanged -= OnIsShowedChanged;
model.SelectedColorIndexChanged -= OnSelectedColorIndexChanged;
model.UpgradeCategory.IsUseRandomChanged -= UpgradeCategoryOnIsUseRandomChanged;
if (model is VehicleSkin) {
((VehicleSkin)model).IsUseRandomChanged -= OnIsUseRandomChanged;
}


view.EnableButtonClicked -= OnEnableButtonClicked;
base.UnsubscribeEvents(model, view);
}
/// <summary>
/// Locked is checked before enabled, so an upgrade that is both reports the locked status.
/// </summary>
protected virtual ICommandData CanEnable() {
if (_model.IsLocked) {
return CommandData.GetData(CommandStatus.VehicleUpgradeCategoryIsLocked);
}
if (_model.IsEnabled) {
return CommandData.GetData(CommandStatus.VehicleUpgradeIsAlreadyEnabled);
}
return CommandData.Ok;
}
protected bool GetNotificationActive() {
return !_model.IsShowed && !_model.IsLocked;
}
protected ulong GetNewCount() {
return 0;
}
protected virtual void UpgradeCategoryOnIsUseRandomChanged(bool b) {
SetViewField(() => {
_view.SetIsInactive(b);
});
}
protected virtual void OnIsUseRandomChanged(bool b) {
SetViewField(() => {
_view.SetIsUseRandom(b);
});
}
/// <summary>
/// Once an enabled upgrade's button becomes active, the upgrade is marked showed, which makes
/// GetNotificationActive return false.
/// </summary>
protected override void OnIsActiveChanged(bool isActive) {
base.OnIsActiveChanged(isActive);
if (isActive && _model.IsEnabled) {
_model.IsShowed = true;
}
}
private void OnVehicleUpgradeChanged(object sender, System.EventArgs e) {
SetViewFields();
}
/// <summary>
/// The button is shown only while the upgrade is unlocked; this is applied at once, outside
/// SetViewField.
/// </summary>
private void OnVehicleUpgradeUnlocked(object sender, System.EventArgs args) {
_view.SetActive(!_model.IsLocked);
SetViewField(() => {
_view.SetLocked(_model.IsLocked);
_view.SetNotificationActive(GetNotificationActive(), GetNewCount());
});
}
private void OnEnabledChanged(object sender, SingleEventArgs<bool> singleEventArgs) {
SetViewField(() => {
_view.SetEnabled(_model.IsEnabled);
});
}
/// <summary>
/// A use-random warning, from the category or from a skin, is posted first; the enable attempt
/// below still follows.
/// </summary>
private void OnEnableButtonClicked() {
if (_model.UpgradeCategory.IsUseRandom) {
GameEventSystem.Instance.AddEvent(new WarningMessageEvent(DialogsKeyBuilder.BuildChangeVehicleUpgradeWarningUseRandomKey(_model.UpgradeType)));
}
else if (_model is VehicleSkin && ((VehicleSkin)_model).IsUseRandom) {
GameEventSystem.Instance.AddEvent(new WarningMessageEvent(DialogsKeyBuilder.BuildChangeVehicleUpgradeWarningUseRandomKey(((VehicleSkin)_model).UpgradeType)));
}
// On failure, the command status picks the warning text key.
var commandData = CanEnable();
if (commandData.IsOk()) {
GameEventSystem.Instance.AddEvent(new EnableVehicleUpgradeControlEvent(_model));
}
else {
GameEventSystem.Instance.AddEvent(new WarningMessageEvent(GarageKeyBuilder.BuildVehicleUpgradeEnableButtonKey(commandData)));
}
}
private void OnIsShowedChanged(bool isShowed) {
SetViewField(() => {
_view.SetIsShowed(_model.IsShowed);
_view.SetNotificationActive(GetNotificationActive(), GetNewCount());
});
}
/// <summary>
/// The new index comes from the event argument rather than from the model.
/// </summary>
private void OnSelectedColorIndexChanged(VehicleUpgrade vehicleUpgrade, int i) {
SetViewField(() => {
_view.SetColorIndex(i);
});
}
}
}
