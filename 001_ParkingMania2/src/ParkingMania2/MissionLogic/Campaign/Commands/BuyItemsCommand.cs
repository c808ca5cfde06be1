/*
 * Wraps another command so that item shortfalls it reports are priced in money. When the inner
 * command's data is an item quantity other than gasoline, the total is turned into a money cost. A
 * conversion rule from money to those items is stored, and the result reports how much money the
 * player lacks. Executing applies that stored rule to the player's inventory and then runs the
 * inner command at once. The result is checked again whenever the inner command's state or the
 * player's money changes.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Events;

namespace ParkingMania2.MissionLogic.Campaign.Commands
{
	/// <summary>
	/// Позволяет покупать за деньги Товары и Валюту
	/// </summary>
	public class BuyItemsCommand : AbstractCommand, AbstractMission.ICheckCanExecuteWithVehicle
	{
		private ICommand _innerCommand;
		private ConversionRule _conversionRule;

		public BuyItemsCommand(ICommand innerCommand)
		{
			Action = BuyAndExecute;
			_innerCommand = innerCommand;
		}

		protected override void SubscribeEvents()
		{
			_innerCommand.CanExecuteChanged += OnInnerCanExecuteChanged;
			PlayerManager.Instance.Player.AfterMoneyChanged += PlayerOnAfterMoneyChanged;
		}

		protected override void UnsubscribeEvents()
		{
			_innerCommand.CanExecuteChanged -= OnInnerCanExecuteChanged;
			PlayerManager.Instance.Player.AfterMoneyChanged -= PlayerOnAfterMoneyChanged;
		}

		/// <summary>
		/// A vehicle-aware inner command is asked about the given vehicle. Otherwise the inner
		/// command's plain result is used, and Error is used when that result is null or there is
		/// no inner command.
		/// </summary>
		public ICommandData CanInternalExecute(VehicleSaleInfo vehicleSaleInfo)
		{
			ICommandData result;
			if (_innerCommand is AbstractMission.ICheckCanExecuteWithVehicle)
			{
				result = ((AbstractMission.ICheckCanExecuteWithVehicle) _innerCommand).CanInternalExecute(vehicleSaleInfo);
			}
			else if (_innerCommand != null)
			{
				CommandResult innerResult = _innerCommand.CanExecute();
				result = innerResult == null ? CommandData.GetData(CommandStatus.Error) : innerResult.CommandData;
			}
			else
			{
				result = CommandData.GetData(CommandStatus.Error);
			}
			
			return InternalCanBuy(result);
		}

		protected override ICommandData InternalCanExecute()
		{
			CommandResult innerResult = _innerCommand.CanExecute();
			// A null inner result, which a disposed AbstractCommand returns, becomes Error.
			return InternalCanBuy(innerResult == null ? CommandData.GetData(CommandStatus.Error) : innerResult.CommandData);
		}

		private ICommandData InternalCanBuy(ICommandData commandData)
		{
			ICommandData result = commandData;

			// The rule is rebuilt on every check, so BuyAndExecute applies whatever the latest
			// check stored; data that is not an item quantity, or is gasoline, leaves it null and
			// only the inner command runs.
			_conversionRule = null;

			if (result is ItemQuantityCommandData && ((ItemQuantityCommandData) result).ItemType != ItemType.Gasoline)
			{
				ItemQuantityCommandData itemQuantityCommandData = (ItemQuantityCommandData) result;
				long totalCost = 0;

				if (itemQuantityCommandData.ItemType != ItemType.Money)
				{
					// Example: 3 items at a cost of 50 each give a totalCost of 150, and a rule
					// that takes 150 money and gives 3 of the item.
					totalCost = itemQuantityCommandData.Total * ItemManager.GetItemCost(itemQuantityCommandData.ItemType);
					_conversionRule = new ConversionRule(new List<ItemQuantity>() { new ItemQuantity(ItemType.Money, totalCost) }, new List<ItemQuantity>() { new ItemQuantity(itemQuantityCommandData.ItemType, itemQuantityCommandData.Total) });
				}
				else
				{
					totalCost = itemQuantityCommandData.Total;
					// For money itself, the rule only takes money and gives nothing back.
					_conversionRule = new ConversionRule(new List<ItemQuantity>() { new ItemQuantity(ItemType.Money, totalCost) }, new List<ItemQuantity>() { });
				}

				// With 150 required and 100 money held, deltaCost is 50 and the status becomes
				// NotEnoughItems; holding 200 gives 0 and RequiredOk.
				long deltaCost = Math.Max(0, totalCost - PlayerManager.Instance.Player.Inventory.CountOf(ItemType.Money));
				return new ItemQuantityCommandData(ItemType.Money, deltaCost, totalCost);
			}

			return result;
		}

		private void BuyAndExecute()
		{
			if (_conversionRule != null)
			{
				// The purchase is applied before the inner command runs, so the bought items are
				// already in the inventory when it executes.
				_conversionRule.Apply(PlayerManager.Instance.Player.Inventory);
			}

			_innerCommand.Execute(true);
		}

		private void PlayerOnAfterMoneyChanged(long l, long l1)
		{
			CheckCanExecute();
		}

		private void OnPlayerInventoryChanged(object sender, ItemQuantityEventArgs e)
		{
			CheckCanExecute();
		}

		private void OnInnerCanExecuteChanged(CommandResult result)
		{
			CheckCanExecute();
		}
	}
}
