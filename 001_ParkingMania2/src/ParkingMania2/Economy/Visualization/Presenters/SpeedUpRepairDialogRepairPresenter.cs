/*
 * Binds the player to the speed-up-repair dialog: two view caches, one reading the player's
 * inventory and one reading the garage's selected vehicle info, are refreshed and handed to the
 * dialog view. Player changes, selection changes and the selected vehicle's broken-for-GUI flag
 * drive updates. Once the selected vehicle is no longer broken for the GUI, the offer-buy-cards,
 * use-repair and speed-up-repair dialogs are taken down by sending control events through the game
 * event system. The caches are created in Initialize and dereferenced without null checks, so
 * UpdateViewCache and SetViewFields need Initialize to have run first.
 */
using System;
using UnityEngine;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using UniRx;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Presenters
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	public class SpeedUpRepairDialogRepairPresenter: AbstractPresenter<Player, ISpeedUpRepairDialogView>, ISpeedUpRepairDialogRepairPresenter
	{
		public SpeedUpRepairDialogRepairPresenter(ISpeedUpRepairDialogView view): base(view){}

		private ViewCache<VehicleSaleInfo, IVehicleSaleInfoRepairView> _vehicleSaleInfoRepairView;

		private ViewCache<ItemStorage<ItemQuantity>, IItemStorageRepairCardView> _itemStorageRepairCardView;

		protected override void Initialize(Player model, ISpeedUpRepairDialogView view)
		{
			base.Initialize(model, view);
			// The lambdas read the model on each refresh, so a cache follows whatever the player's
			// inventory or selected vehicle currently is, not the value at construction.
			_itemStorageRepairCardView = new ViewCache<ItemStorage<ItemQuantity>, IItemStorageRepairCardView>(() => _model.Inventory);
			_vehicleSaleInfoRepairView = new ViewCache<VehicleSaleInfo, IVehicleSaleInfoRepairView>(() => _model.Garage.SelectedVehicleInfo);
		}

		protected override void Uninitialize(Player model, ISpeedUpRepairDialogView view)
		{
			// The cached views are destroyed here, so a later refresh or view push without a new
			// Initialize would dereference a null cache.
			_itemStorageRepairCardView.DestroyView();
			_itemStorageRepairCardView = null;
			_vehicleSaleInfoRepairView.DestroyView();
			_vehicleSaleInfoRepairView = null;

			base.Uninitialize(model, view);
		}

		protected override void UpdateViewCache(Player model)
		{
			_itemStorageRepairCardView.UpdateViewCache();
			_vehicleSaleInfoRepairView.UpdateViewCache();
		}

		protected override void SetViewFields(Player model)
		{
			_view.SetItemStorageRepairCardView(_itemStorageRepairCardView.View);
			_view.SetVehicleSaleInfoRepairView(_vehicleSaleInfoRepairView.View);
		}

		protected override void SubscribeEvents(Player model, ISpeedUpRepairDialogView view)
		{
			base.SubscribeEvents(model, view);

			model.Changed += OnChanged;
			model.Garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;
			// The handler is attached only to the vehicle info selected at this moment;
			// OnVehicleInfoSelectionChanged moves it on each reselection, so the unsubscribe below
			// detaches from the right object.
			model.Garage.SelectedVehicleInfo.VehicleBrokenForGuiChange += OnVehicleBrokenForGuiChange;
			_view.CloseButtonClicked += OnCloseButtonClicked;
		}

		protected override void UnsubscribeEvents(Player model, ISpeedUpRepairDialogView view)
		{
			model.Changed -= OnChanged;
			model.Garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;
			model.Garage.SelectedVehicleInfo.VehicleBrokenForGuiChange -= OnVehicleBrokenForGuiChange;
			_view.CloseButtonClicked -= OnCloseButtonClicked;
			
			base.UnsubscribeEvents(model, view);				
		}

		protected override void OnIsActiveChanged(bool isActive)
		{
			base.OnIsActiveChanged(isActive);

			// If the dialog opens while the selected vehicle is already not broken for the GUI,
			// the three dialogs are destroyed rather than closed.
			if (isActive && !_model.Garage.SelectedVehicleInfo.IsBrokenForGui)
			{
				GameEventSystem.Instance.AddEvent(new DestroyDialogControlEvent(DialogType.OfferBuyCards));
				GameEventSystem.Instance.AddEvent(new DestroyDialogControlEvent(DialogType.UseRepair));
				GameEventSystem.Instance.AddEvent(new DestroyDialogControlEvent(DialogType.SpeedUpRepair));
			}
		}

		protected virtual void OnChanged(object sender, EventArgs eventArgs)
		{
			SetViewFields();
		}

		protected virtual void OnVehicleInfoSelectionChanged(VehicleSaleInfo newVehicleSaleInfo, VehicleSaleInfo oldVehicleSaleInfo)
		{
			// Detaching from the old info before attaching to the new one keeps exactly one
			// subscription, on the currently selected vehicle.
			oldVehicleSaleInfo.VehicleBrokenForGuiChange -= OnVehicleBrokenForGuiChange;
			newVehicleSaleInfo.VehicleBrokenForGuiChange += OnVehicleBrokenForGuiChange;

			SetViewField(() =>
				{
					_vehicleSaleInfoRepairView.UpdateViewCache();
					_view.SetVehicleSaleInfoRepairView(_vehicleSaleInfoRepairView.View);

					if (!_model.Garage.SelectedVehicleInfo.IsBrokenForGui)
					{
						// Close events are queued on UniRx's main-thread scheduler instead of
						// being added directly inside the view-field callback.
						Scheduler.MainThread.Schedule(() => 
						{
							GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.OfferBuyCards));
							GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.UseRepair));
							GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.SpeedUpRepair));
						});												
					}
				});
		}

		protected virtual void OnVehicleBrokenForGuiChange(object sender, EventArgs eventArgs)
		{
			SetViewField(() =>
				{
					// Fires on every broken-for-GUI change, but acts only when the selected
					// vehicle is now not broken.
					if (!_model.Garage.SelectedVehicleInfo.IsBrokenForGui)
					{
						Scheduler.MainThread.Schedule(() => 
						{
							GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.OfferBuyCards));
							GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.UseRepair));
							GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.SpeedUpRepair));
						});
					}
				});
		}

		protected virtual void OnCloseButtonClicked()
		{
			// Closes whichever dialog type the view reports, not a fixed type.
			GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(_view.DialogType));
		}
	}
}
