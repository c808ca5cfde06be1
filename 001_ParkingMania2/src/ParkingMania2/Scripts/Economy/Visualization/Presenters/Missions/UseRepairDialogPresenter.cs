/*
 * Runs the confirm dialog for using a repair card on the selected vehicle. GetCanRepair decides
 * the state shown in the view and is checked again on confirm: a vehicle that is not broken gives
 * VehicleIsAlreadyRepair, otherwise the result is Ok or NotEnoughItems depending on whether the
 * inventory holds any of the card's item type. A confirmed Ok repairs the vehicle, takes one card
 * from the model and reports the use to analytics; a failure raises either an offer-to-buy dialog
 * or a warning event. Inventory changes, vehicle selection and the selected vehicle's broken state
 * each refresh the can-repair flag.
 */
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.GameAnalytics;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Scripts.Economy.Visualization.Presenters.Missions
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class UseRepairDialogPresenter : AbstractConfirmDialogPresenter<ItemQuantity, IUseRepairDialogView>
    {
        public UseRepairDialogPresenter(IUseRepairDialogView view) : base(view)
        {
        }
        protected override void SetViewFields(ItemQuantity model)
        {
            base.SetViewFields(model);
            _view.SetItemType(_model.ItemType);
            _view.SetCanRepair(GetCanRepair());
            // Capacity is narrowed to long for the view.
            _view.SetItemCapacity((long)_model.Item.Capacity);
        }

        protected override void SubscribeEvents(ItemQuantity model, IUseRepairDialogView view)
        {
            base.SubscribeEvents(model, view);
            PlayerManager.Instance.Player.Inventory.Changed += OnInventoryChanged;
            PlayerManager.Instance.Player.Garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;
            // Only the vehicle selected at subscribe time is watched here;
            // OnVehicleInfoSelectionChanged moves this handler when the selection changes.
            PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.VehicleBrokenForGuiChange += SelectedVehicleInfoOnVehicleBrokenForGuiChange;
        }
        protected override void UnsubscribeEvents(ItemQuantity model, IUseRepairDialogView view)
        {
            PlayerManager.Instance.Player.Inventory.Changed -= OnInventoryChanged;
            PlayerManager.Instance.Player.Garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;
            // Detaches from whichever vehicle is selected now, which is the one attached to as
            // long as each selection change went through OnVehicleInfoSelectionChanged.
            PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.VehicleBrokenForGuiChange -= SelectedVehicleInfoOnVehicleBrokenForGuiChange;
            base.UnsubscribeEvents(model, view);
        }
        
        protected override void CloseButtonClicked()
        {
            
        }
        protected override void ConfirmButtonClicked()
        {
            ICommandData commandData = GetCanRepair();
            if (commandData.IsOk())
            {
                VehicleSaleInfo vehicleSaleInfo = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo;
                // Capacity is scaled by 0.01, so a card with capacity 25 passes 0.25 to RepairOn;
                // the cast requires the model's item to be a RepairCardItem.
                vehicleSaleInfo.RepairOn(0.01f*((RepairCardItem)_model.Item).Capacity);
                _model.Remove(1);
                Analytics.SendToAllPlatformEvent(AnalyticEventManager.CreateItemsChangesEvent("UseRepairCard",
                    _model.ItemType, -1));
            }
            else
            {
                switch (commandData.CommandStatus)
                {
                    case CommandStatus.NotEnoughItems:
                        // GetCanRepair returns an ItemQuantityCommandData for NotEnoughItems, so
                        // this cast gives the model's item type rather than null.
                        var data = commandData as ItemQuantityCommandData;
                        switch (data.ItemType)
                        {
                            case ItemType.Money:
                                GameEventSystem.Instance.AddEvent(new ShowOfferBuyMoneyDialogControlEvent(_model));
                                break;
                            case ItemType.Crystal:
                                GameEventSystem.Instance.AddEvent(new ShowOfferBuyCrystalsDialogControlEvent(_model));
                                break;
                            // Cards and all three repair sizes lead to the card offer; any other
                            // item type raises no event.
                            case ItemType.Cards:
                            case ItemType.RepairSmall:
                            case ItemType.RepairMiddle:
                            case ItemType.RepairLarge:
                                GameEventSystem.Instance.AddEvent(new ShowOfferBuyCardsDialogControlEvent(_model));
                                break;
                        }
                        break;
                    default:
                        // Any other failure status, such as VehicleIsAlreadyRepair, is shown as a
                        // warning whose key is built from the command data.
                        GameEventSystem.Instance.AddEvent(new WarningMessageEvent(GarageKeyBuilder.BuildRepairButtonKey(commandData)));
                        break;
                }
            }
        }

        private ICommandData GetCanRepair()
        {
            if (!PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.IsBrokenForGui)
            {
                return CommandData.GetData(CommandStatus.VehicleIsAlreadyRepair);
            }

            // Checks the player's inventory, not the model's quantity, and a single item is
            // enough.
            bool hasItemAmount = PlayerManager.Instance.Player.Inventory.CountOf(_model.ItemType) > 0;
            return new ItemQuantityCommandData(hasItemAmount ? CommandStatus.Ok : CommandStatus.NotEnoughItems, _model.ItemType, 1, 1);
        }

        private void OnInventoryChanged(object sender, ItemQuantityEventArgs itemQuantityEventArgs)
        {
            SetViewField(() => _view.SetCanRepair(GetCanRepair()));
        }

        private void SelectedVehicleInfoOnVehicleBrokenForGuiChange(object sender, System.EventArgs eventArgs)
        {
            SetViewField(() => _view.SetCanRepair(GetCanRepair()));
        }

        private void OnVehicleInfoSelectionChanged(VehicleSaleInfo newVehicleSaleInfo, VehicleSaleInfo oldVehicleSaleInfo)
        {
            // The broken-state handler follows the selection, moving from the old vehicle info to
            // the new one before the flag is recomputed.
            newVehicleSaleInfo.VehicleBrokenForGuiChange += SelectedVehicleInfoOnVehicleBrokenForGuiChange;
            oldVehicleSaleInfo.VehicleBrokenForGuiChange -= SelectedVehicleInfoOnVehicleBrokenForGuiChange;
            SetViewField(() => _view.SetCanRepair(GetCanRepair()));
        }
    }
}
