/*
 * Wraps another command and covers a shortfall of one item type by paying with another, at
 * sourceCount source items per replacementCount replacement items. When the inner command reports
 * NotEnoughItems for the source type, the check reports how many replacement items are needed and
 * how many are missing. Executing adds the missing source items, removes the replacement items and
 * raises the static ConversionCommandApplied event; it does not run the inner command. The result
 * is checked again on inventory changes and on the inner command's changes.
 */
using ParkingMania2.Economy;
using ParkingMania2.Economy.Items;
using ParkingMania2.Events;
using System;


namespace ParkingMania2.MissionLogic.Campaign.Commands
{
	/// <summary>
	/// Позволяет покупать товар за один тип за другой
	/// </summary>
	public class ConversionCommand : AbstractCommand
	{
		public static event Action<ItemQuantity, ItemQuantity> ConversionCommandApplied;

		private ICommand _innerCommand;
		private ItemType _sourceItemType;
		private ItemType _replacementItemType;
		private long _sourceCount;
		private long _replacementCount;

		public ConversionCommand(ICommand innerCommand, ItemType sourceItemType, ItemType replacementItemType, long sourceCount, long replacementCount)
		{
			_innerCommand = innerCommand;
			_sourceItemType = sourceItemType;
			_replacementItemType = replacementItemType;
			_sourceCount = sourceCount;
			_replacementCount = replacementCount;

			Action = () =>
			{
				ItemQuantityCommandData innerCommandData = _innerCommand.CanExecute().CommandData as ItemQuantityCommandData;
				
				if (innerCommandData != null && innerCommandData.CommandStatus == CommandStatus.NotEnoughItems &&
				    innerCommandData.ItemType == _sourceItemType)
				{
					ItemStorage<ItemQuantity> inventory = PlayerManager.Instance.Player.Inventory;
					long delta = innerCommandData.Delta;
					// Ceiling division. At 10 source per 3 replacement with a shortfall of 7,
					// (7*3+9)/10 = 3, so any partial unit costs a whole replacement item.
					long normedTotal = (delta * _replacementCount + _sourceCount - 1) / _sourceCount;
					// If the player cannot pay the full amount, nothing changes and no event is
					// raised.
					if (inventory.CountOf(_replacementItemType) >= normedTotal)
					{
						// Only the shortfall Delta is added, not the inner command's Total.
						inventory.Add(_sourceItemType, delta);
						inventory.Remove(_replacementItemType, normedTotal);
						
						if (ConversionCommandApplied != null)
						{
							ConversionCommandApplied(new ItemQuantity(_sourceItemType, delta), new ItemQuantity(_replacementItemType, normedTotal));
						}
					}
				}
			};
		}

		protected override void SubscribeEvents()
		{
			PlayerManager.Instance.Player.Inventory.Changed += OnInventoryChanged;
			_innerCommand.CanExecuteChanged += OnInnerCommandCanExecuteChanged;
		}

		protected override void UnsubscribeEvents()
		{
			PlayerManager.Instance.Player.Inventory.Changed -= OnInventoryChanged;
			_innerCommand.CanExecuteChanged -= OnInnerCommandCanExecuteChanged;
		}

		protected override ICommandData InternalCanExecute()
		{
			ItemQuantityCommandData innerCommandData = _innerCommand.CanExecute().CommandData as ItemQuantityCommandData;

			if (innerCommandData != null && innerCommandData.CommandStatus == CommandStatus.NotEnoughItems && innerCommandData.ItemType == _sourceItemType)
			{
				ItemStorage<ItemQuantity> inventory = PlayerManager.Instance.Player.Inventory;
				long delta = innerCommandData.Delta;
				long normedTotal = (delta * _replacementCount + _sourceCount - 1) / _sourceCount;
				// Example: a normedTotal of 3 with 1 replacement item held reports Delta 2, Total
				// 3 and NotEnoughItems; holding 3 or more gives RequiredOk.
				long deltaMissingItem = Math.Max(0, normedTotal - inventory.CountOf(_replacementItemType));
				return new ItemQuantityCommandData(_replacementItemType, deltaMissingItem, normedTotal);
			}

			// Any other inner result passes through unchanged.
			return _innerCommand.CanExecute().CommandData;
		}

		private void OnInnerCommandCanExecuteChanged(CommandResult commandResult)
		{
			CheckCanExecute();
		}

		private void OnInventoryChanged(object sender, ItemQuantityEventArgs e)
		{
			CheckCanExecute();
		}
	}
}
