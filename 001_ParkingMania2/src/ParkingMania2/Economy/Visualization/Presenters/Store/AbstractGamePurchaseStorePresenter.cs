/*
 * Generic store presenter for any GamePurchase. It pushes the purchase id, the data from
 * CanPurchase() and the incoming item count into the view. It keeps the can-purchase state current
 * through the model's event. The incoming count is refreshed on activation and whenever the global
 * player's level changes. A purchase click re-checks CanPurchase and either opens a confirmation
 * dialog or shows a warning. Subclasses extend the view fields and may override the click
 * handling.
 */
using System;
using UnityEngine;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Store;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Presenters.Store
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	public abstract class AbstractGamePurchaseStorePresenter<T, U>: AbstractPresenter<T, U>, IAbstractGamePurchaseStorePresenter 
		where T: GamePurchase
		where U: IAbstractGamePurchaseStoreView 
	{
		protected AbstractGamePurchaseStorePresenter(U view): base(view){}

		protected override void SubscribeEvents(T model, U view)
		{
			base.SubscribeEvents(model, view);

			model.CanPurchaseChanged += OnCanPurchaseChanged;
			view.PurchaseButtonClicked += OnPurchaseButtonClicked;
			// Subscribes to the player held by the PlayerManager singleton; the same Player object
			// must still be there at unsubscribe for the removal to take effect.
			PlayerManager.Instance.Player.LevelChanged += OnPlayerLevelChanged;
		}

		protected override void UnsubscribeEvents(T model, U view)
		{
			view.PurchaseButtonClicked -= OnPurchaseButtonClicked;
			model.CanPurchaseChanged -= OnCanPurchaseChanged;
			PlayerManager.Instance.Player.LevelChanged -= OnPlayerLevelChanged;

			base.UnsubscribeEvents(model, view);
		}

		/// <summary>
		/// Nothing is cached at this level; the card store presenter still calls this base before
		/// refreshing its card view.
		/// </summary>
		protected override void UpdateViewCache(T model)
		{
			
		}

		protected override void SetViewFields(T model)
		{	
			_view.SetGamePurchaseId(model.Id);
			_view.SetCanPurchase(model.CanPurchase().CommandData);
			_view.SetIncomingItemCount(model.IncomingItemCount());
		}

		protected override void OnIsActiveChanged(bool isActive)
		{
			base.OnIsActiveChanged(isActive);

			if (isActive)
			{
				// Only the incoming count is refreshed on activation; the id and can-purchase
				// fields keep their last pushed values.
				_view.SetIncomingItemCount(_model.IncomingItemCount());
			}
		}

		protected virtual void OnCanPurchaseChanged(CommandResult commandResult)
		{
			SetViewField(() => _view.SetCanPurchase(commandResult.CommandData));
		}

		protected virtual void OnPurchaseButtonClicked(object sender, EventArgs e)
		{
			// The status is read again at click time instead of trusting the value last shown in
			// the view.
			CommandResult commandResult = _model.CanPurchase();

			switch (commandResult.CommandData.CommandStatus)
			{
				case CommandStatus.Ok:
				case CommandStatus.RequiredOk:
				// NotEnoughItems still leads to the confirmation dialog; any other status produces
				// a warning whose key is built from the command data.
				case CommandStatus.NotEnoughItems:
					GameEventSystem.Instance.AddEvent(new ShowConfirmPurchaseDialogControlEvent(_model as GamePurchase));
					break;
				default:
					GameEventSystem.Instance.AddEvent(new WarningMessageEvent(StoreKeyBuilder.BuildGamePurchaseButtonKey(commandResult.CommandData)));
					break;
			}
		}

		private void OnPlayerLevelChanged(long level)
		{
			// Writes directly to the view, unlike OnCanPurchaseChanged, which goes through
			// SetViewField.
			_view.SetIncomingItemCount(_model.IncomingItemCount());
		}
	}
}
