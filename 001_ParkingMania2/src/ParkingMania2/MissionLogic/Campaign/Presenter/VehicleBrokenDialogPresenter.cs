/*
 * Drives the broken-vehicle dialog from the Garage model. Initialize builds two view caches, one
 * reading the selected vehicle info and one reading the player's inventory, and UpdateViewCache
 * and SetViewFields push their views, the repair permission and the broken flag into the view.
 * Model events refresh those fields through SetViewField, and the broken-flag event also posts a
 * close event once the vehicle is no longer broken. Button handlers post control events to
 * GameEventSystem, except the repair button, which executes the repair command when
 * CanRepairSelectedVehicle allows it. Every subscription taken in SubscribeEvents is removed in
 * UnsubscribeEvents.
 */
using System;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.MissionLogic.Campaign.Presenter
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// The in-game dialog of a broken vehicle, for the garage's selected vehicle. It shows the
    /// vehicle's health and the repair cards, repairs for crystals, and leads to the quit and
    /// restart confirmations. The dialog closes once the vehicle is no longer broken.
    /// </summary>
    public class VehicleBrokenDialogPresenter : AbstractPresenter<Garage, IVehicleBrokenDialogView>
    {
        /// <summary>
        /// Cached repair view for the selected vehicle; created in Initialize, destroyed and
        /// cleared in Uninitialize.
        /// </summary>
        private ViewCache<VehicleSaleInfo, IVehicleSaleInfoRepairView> _vehicleSaleInfoRepairView;
        private ViewCache<ItemStorage<ItemQuantity>, IVehicleBrokenItemStorageRepairCardView> _itemStorageRepairCardView;

        public VehicleBrokenDialogPresenter(IVehicleBrokenDialogView view) : base(view)
        {
        }

        protected override void Initialize(Garage model, IVehicleBrokenDialogView view)
        {
            base.Initialize(model, view);
            // The caches take getters rather than values, so each UpdateViewCache reads the
            // currently selected vehicle and the current inventory.
            _vehicleSaleInfoRepairView = new ViewCache<VehicleSaleInfo, IVehicleSaleInfoRepairView>(() => _model.SelectedVehicleInfo);
            _itemStorageRepairCardView = new ViewCache<ItemStorage<ItemQuantity>, IVehicleBrokenItemStorageRepairCardView>(() => PlayerManager.Instance.Player.Inventory);
        }

        protected override void Uninitialize(Garage model, IVehicleBrokenDialogView view)
        {
            // Views are destroyed before base.Uninitialize runs, and the fields are nulled so the
            // next Initialize starts with new caches.
            _vehicleSaleInfoRepairView.DestroyView();
            _vehicleSaleInfoRepairView = null;
            _itemStorageRepairCardView.DestroyView();
            _itemStorageRepairCardView = null;
            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(Garage model)
        {
            _vehicleSaleInfoRepairView.UpdateViewCache();
            _itemStorageRepairCardView.UpdateViewCache();
        }

        protected override void SetViewFields(Garage model)
        {
            _view.SetVehicleSaleInfoRepairView(_vehicleSaleInfoRepairView.View);
            _view.SetItemStorageRepairCardView(_itemStorageRepairCardView.View);
            // CanRepairSelectedVehicle is evaluated anew here; the view receives its CommandData,
            // the same kind of data the change event passes later.
            _view.SetCanRepair(model.CanRepairSelectedVehicle().CommandData);
            _view.SetIsBrokenForGui(model.SelectedVehicleInfo.IsBrokenForGui);
        }

        protected override void SubscribeEvents(Garage model, IVehicleBrokenDialogView view)
        {
            base.SubscribeEvents(model, view);
            model.CanRepairSelectedVehicleChanged += OnCanRepairSelectedVehicleChanged;
            // The handler is later removed from whatever SelectedVehicleInfo returns at
            // unsubscribe time, so subscribe and unsubscribe reach the same object only if the
            // selection has not changed between them.
            model.SelectedVehicleInfo.VehicleBrokenForGuiChange += OnVehicleBrokenForGuiChange;
            view.BackButton.ButtonClicked += OnBackButtonClicked;
            view.GarageButton.ButtonClicked += OnGarageButtonClicked;
            view.RepairButton.ButtonClicked += OnRepairButtonClicked;
            view.BlockRepairButton.ButtonClicked += OnBlockRepairButtonClicked;
            view.RestartButton.ButtonClicked += OnRestartButtonClicked;
        }

        protected override void UnsubscribeEvents(Garage model, IVehicleBrokenDialogView view)
        {
            model.CanRepairSelectedVehicleChanged -= OnCanRepairSelectedVehicleChanged;
            model.SelectedVehicleInfo.VehicleBrokenForGuiChange -= OnVehicleBrokenForGuiChange;
            view.BackButton.ButtonClicked -= OnBackButtonClicked;
            view.GarageButton.ButtonClicked -= OnGarageButtonClicked;
            view.RepairButton.ButtonClicked -= OnRepairButtonClicked;
            view.BlockRepairButton.ButtonClicked -= OnBlockRepairButtonClicked;
            view.RestartButton.ButtonClicked -= OnRestartButtonClicked;
            base.UnsubscribeEvents(model, view);
        }

        private IFreerideMission GetMission()
        {
            // Returns null when the current mission is not an IFreerideMission, and that null is
            // what the quit and restart events then carry.
            return FsmHelper.FsmInfo.MissionState.Mission as IFreerideMission;
        }

        private void OnCanRepairSelectedVehicleChanged(CommandResult commandResult)
        {
            // Uses the CommandData carried by the event rather than calling
            // CanRepairSelectedVehicle again.
            SetViewField(() => _view.SetCanRepair(commandResult.CommandData));
        }

        private void OnVehicleBrokenForGuiChange(object sender, EventArgs eventArgs)
        {
            SetViewField(() => _view.SetIsBrokenForGui(_model.SelectedVehicleInfo.IsBrokenForGui));
            // Once the vehicle stops being broken the dialog has nothing left to offer, so it asks
            // to be closed.
            if (!_model.SelectedVehicleInfo.IsBrokenForGui)
            {
                GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(_view.DialogType));
            }
        }

        private void OnBackButtonClicked()
        {
            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(_view.DialogType));
        }

        private void OnGarageButtonClicked()
        {
            GameEventSystem.Instance.AddEvent(new ShowConfirmGameQuitDialogControlEvent(GetMission()));
        }

        private void OnRestartButtonClicked()
        {
            GameEventSystem.Instance.AddEvent(new ShowConfirmGameRestartDialogControlEvent(GetMission()));
        }

        /// <summary>
        /// Lacking crystals offers to buy them; any other failure shows the repair warning.
        /// </summary>
        private void OnRepairButtonClicked()
        {
            // The check is run again at click time instead of relying on the last value shown on
            // the button.
            CommandResult commandResult = _model.CanRepairSelectedVehicle();
            if (commandResult.IsOk())
            {
                // Only an OK result is executed; the two other branches only post events.
                commandResult.Execute(true);
            }
            else if (commandResult.CommandData.CommandStatus == CommandStatus.NotEnoughItems)
            {
                GameEventSystem.Instance.AddEvent(new ShowOfferBuyCrystalsDialogControlEvent(_model.SelectedVehicleInfo));
            }
            else
            {
                // Every remaining status falls back to the same warning the blocked repair button
                // shows.
                OnBlockRepairButtonClicked();
            }
        }

        private void OnBlockRepairButtonClicked()
        {
            // Calls CanRepairSelectedVehicle again and turns its CommandData into a localization
            // key, so the warning text matches the current reason the repair is refused.
            GameEventSystem.Instance.AddEvent(new WarningMessageEvent(GarageKeyBuilder.BuildRepairButtonKey(_model.CanRepairSelectedVehicle().CommandData)));
        }
    }
}
