/*
 * Store presenter for in-app purchases of items. It adds title, description and price to the
 * shared store fields and re-pushes every field whenever the model raises Changed. A purchase
 * click opens the IAP confirmation dialog instead of the in-game one.
 */
using System;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Store;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Presenters.Store
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	public class ItemsIAPPurchaseStorePresenter: AbstractGamePurchaseStorePresenter<ItemsIAPGamePurchase, IItemsIAPPurchaseStoreView>, IItemsIAPPurchaseStorePresenter
	{
		public ItemsIAPPurchaseStorePresenter(IItemsIAPPurchaseStoreView view): base(view){ }

		protected override void SetViewFields(ItemsIAPGamePurchase model)
		{
			base.SetViewFields(model);
			_view.SetTitle(model.Title);
			_view.SetDescription(model.Description);
			_view.SetPrice(model.Price);
		}

		protected override void SubscribeEvents(ItemsIAPGamePurchase model, IItemsIAPPurchaseStoreView view)
		{
			base.SubscribeEvents(model, view);
			// Both subscribe and unsubscribe use the _model field rather than the model parameter.
			_model.Changed += OnChanged;
		}

		protected override void UnsubscribeEvents(ItemsIAPGamePurchase model, IItemsIAPPurchaseStoreView view)
		{
			_model.Changed -= OnChanged;
			base.UnsubscribeEvents(model, view);
		}

		protected override void OnPurchaseButtonClicked(object sender, System.EventArgs e)
		{
			CommandResult commandResult = _model.CanPurchase();

			switch (commandResult.CommandData.CommandStatus)
			{
				case CommandStatus.Ok:
				case CommandStatus.RequiredOk:
				// As in the base class, NotEnoughItems still opens the confirmation dialog.
				case CommandStatus.NotEnoughItems:
					// The dialog is opened in its None view state.
					GameEventSystem.Instance.AddEvent(new ShowConfirmIAPPurchaseDialogControlEvent(_model, IAPPurchaseDialogViewState.None));
				break;
				default:
					GameEventSystem.Instance.AddEvent(new WarningMessageEvent(StoreKeyBuilder.BuildGamePurchaseButtonKey(commandResult.CommandData)));
				break;
			}
		}

		private void OnChanged(object sender, EventArgs e)
		{
			SetViewFields();
		}
	}
}
