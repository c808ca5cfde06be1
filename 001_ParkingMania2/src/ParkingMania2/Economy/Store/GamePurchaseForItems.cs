/*
 * Purchases paid for and rewarded in inventory items: Purchase removes the evaluated spending
 * count, adds the incoming count, bumps PurchasesCount and raises completion. PurchasesCount is
 * exposed to expressions as purchases_count, so prices can grow with each purchase. The command
 * reports how many spending items are missing and rechecks whenever the purchase count, the
 * player's inventory or the player's level changes.
 */
using FullSerializer;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Events;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;
using System;

namespace ParkingMania2.Economy.Store
{
	public abstract class GamePurchaseForItems : GamePurchase
	{
		protected GamePurchaseForItems()
		{
		}

		public long PurchasesCount
		{
			get
			{
				return this._purchasesCount;
			}
			set
			{
				// The event fires only on an actual change; writing _purchasesCount directly skips
				// it.
				if (this._purchasesCount != value)
				{
					this._purchasesCount = value;
					if (this.PurchasesCountChanged != null)
					{
						this.PurchasesCountChanged(this._purchasesCount);
					}
				}
			}
		}

		public event Action<long> PurchasesCountChanged;

		[ConfigData]
		public virtual ItemType SpendingItemType
		{
			get
			{
				return ItemType.Crystal;
			}
		}

		[ConfigData]
		public virtual ItemType IncomingItemType
		{
			get
			{
				return ItemType.None;
			}
		}

		protected override void Purchase()
		{
			Player player = PlayerManager.Instance.Player;
			if (this.SpendingItemType != ItemType.None)
			{
				// The price is evaluated before the count is incremented, so the first purchase
				// sees purchases_count 0.
				player.Inventory.Remove(this.SpendingItemType, this.SpeindingItemCount());
			}
			if (this.IncomingItemType != ItemType.None)
			{
				player.Inventory.Add(this.IncomingItemType, this.IncomingItemCount());
			}
			// Raising PurchasesCountChanged here makes the command recheck availability at the new
			// price.
			this.PurchasesCount += 1L;
			base.CompletePurchase();
		}

		protected override void SetParserContext()
		{
			base.SetParserContext();
			this._parserContext.AddConstant(PurchasesCountKey, (float)this.PurchasesCount);
		}

		public override ICommand CreatePurchaseCommand()
		{
			return new GamePurchaseForItems.GamePurchaseForItemsCommand<GamePurchaseForItems>(this);
		}

		public const string PurchasesCountKey = "purchases_count";

		public long _purchasesCount;

		protected class GamePurchaseForItemsCommand<T> : GamePurchase.AbstractPurchaseCommand<T> where T : GamePurchaseForItems
		{
			public GamePurchaseForItemsCommand(T gamePurchase)
			{
				this._gamePurchase = gamePurchase;
				// Executing the command runs this purchase's Purchase method.
				this.Action = gamePurchase.Purchase;
			}

			protected override ICommandData InternalCanExecute()
			{
				ICommandData commandData = base.InternalCanExecute();
				if (commandData.IsOk())
				{
					ItemType spendingItemType = this._gamePurchase.SpendingItemType;
					long price = this._gamePurchase.SpeindingItemCount();
					// Example: a price of 50 with 30 held gives a shortfall of 20; with 80 held it
					// is -30, clamped to 0 below.
					long shortfall = price - PlayerManager.Instance.Player.Inventory.CountOf(spendingItemType);
					return new ItemQuantityCommandData(spendingItemType, Math.Max(0L, shortfall), price);
				}
				return commandData;
			}

			protected override void SubscribeEvents()
			{
				base.SubscribeEvents();
				this._gamePurchase.PurchasesCountChanged += this.OnRequirementsFactorChanged;
				// Subscriptions go to whichever Player PlayerManager holds at this moment;
				// unsubscribe reads the same property again.
				PlayerManager.Instance.Player.Inventory.Changed += this.OnInventoryChanged;
				PlayerManager.Instance.Player.LevelChanged += this.OnPlayerLevelChanged;
			}

			protected override void UnsubscribeEvents()
			{
				this._gamePurchase.PurchasesCountChanged -= this.OnRequirementsFactorChanged;
				PlayerManager.Instance.Player.Inventory.Changed -= this.OnInventoryChanged;
				PlayerManager.Instance.Player.LevelChanged -= this.OnPlayerLevelChanged;
				base.UnsubscribeEvents();
			}

			private void OnPlayerLevelChanged(long level)
			{
				base.CheckCanExecute();
			}

			private void OnRequirementsFactorChanged(long factor)
			{
				base.CheckCanExecute();
			}

			private void OnInventoryChanged(object sender, ItemQuantityEventArgs e)
			{
				base.CheckCanExecute();
			}
		}
	}
}
