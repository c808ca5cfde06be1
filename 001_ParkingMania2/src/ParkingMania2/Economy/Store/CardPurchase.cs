/*
 * A store purchase that spends money to apply a card. It inherits item spending and purchase
 * counting from GamePurchaseForItems, adds the configured InitialCost to the expression context
 * under "cost", and forwards registration and initialization to the wrapped card. Its command adds
 * a check that the card's vehicle or upgrade category still has cards remaining, and rechecks
 * whenever the collected card count changes.
 */
using FullSerializer;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Items;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;
using System;

namespace ParkingMania2.Economy.Store
{
	[fsObject]
	public class CardPurchase : GamePurchaseForItems, IConfigurable
	{
		public CardPurchase()
		{
		}

		public CardPurchase(ICard card)
		{
			this.Card = card;
		}

		/// <summary>
		/// Card must be set before Register, Initialize or a purchase, because those methods call
		/// into it without a null check.
		/// </summary>
		public ICard Card { get; set; }

		public override ItemType SpendingItemType
		{
			get
			{
				return ItemType.Money;
			}
		}

		public ICommand GetPurchaseCommand()
		{
			return this._purchaseCommand;
		}

		public override PurchaseType PurchaseType
		{
			get
			{
				return PurchaseType.Card;
			}
		}

		/// <summary>
		/// The base step removes money, counts the purchase and raises PurchaseCompleted before the
		/// card is applied; AfterPurchase is invoked only after Card.Apply.
		/// </summary>
		protected override void Purchase()
		{
			base.Purchase();
			this.Card.Apply();
			if (this.AfterPurchase != null)
			{
				this.AfterPurchase();
			}
		}

		protected override void SetParserContext()
		{
			base.SetParserContext();
			// Lets the spending expression refer to InitialCost as "cost" alongside the
			// purchases_count added by the base; with InitialCost 300, an expression of just
			// "cost" yields 300.
			this._parserContext.AddConstant(InitialCostKey, (float)this.InitialCost);
		}

		public override void Register(IEntityContainer container)
		{
			base.Register(container);
			this.Card.Register(container);
		}

		public override void Unregister(IEntityContainer container)
		{
			// Reverses the order used in Register: the card is removed first, then the purchase
			// itself.
			this.Card.Unregister(container);
			base.Unregister(container);
		}

		public override bool Initialize()
		{
			if (!base.Initialize())
			{
				return false;
			}
			// The card is initialized only after the base has created the purchase command, and
			// not at all if base initialization fails.
			this.Card.Initialize();
			return true;
		}

		public override bool Uninitialize()
		{
			if (!base.Uninitialize())
			{
				return false;
			}
			this.Card.Uninitialize();
			return true;
		}

		public void ApplyConfig(IConfig config)
		{
			config.Update(this);
		}

		public override ICommand CreatePurchaseCommand()
		{
			return new CardPurchase.CardPurchaseCommand(this);
		}

		public const string InitialCostKey = "cost";

		[ConfigData]
		public long InitialCost;

		/// <summary>
		/// Not serialized; a runtime callback run after each card application.
		/// </summary>
		[fsIgnore]
		public Action AfterPurchase;

		protected class CardPurchaseCommand : GamePurchaseForItems.GamePurchaseForItemsCommand<CardPurchase>
		{
			public CardPurchaseCommand(CardPurchase gamePurchase) : base(gamePurchase)
			{
				// Captures the card at construction; the checks and subscriptions below keep using
				// this instance even if Card is later reassigned.
				this._card = gamePurchase.Card;
			}

			protected override ICommandData InternalCanExecute()
			{
				VehicleCard vehicleCard = this._card as VehicleCard;
				// A card whose target has zero cards remaining is rejected before the base price
				// check runs.
				if (vehicleCard != null && vehicleCard.Vehicle.Upgradable.CardsRemain == 0)
				{
					return CommandData.GetData(CommandStatus.CardAlreadyApplied);
				}
				VehicleUpgradeCard vehicleUpgradeCard = this._card as VehicleUpgradeCard;
				if (vehicleUpgradeCard != null && vehicleUpgradeCard.UpgradeCategory.Upgradable.CardsRemain == 0)
				{
					return CommandData.GetData(CommandStatus.CardAlreadyApplied);
				}
				return base.InternalCanExecute();
			}

			protected override void SubscribeEvents()
			{
				base.SubscribeEvents();
				VehicleCard vehicleCard = this._card as VehicleCard;
				if (vehicleCard != null)
				{
					vehicleCard.Vehicle.Upgradable.CardsCollectedChanged += this.OnUpgradableCardsCollectedChanged;
				}
				VehicleUpgradeCard vehicleUpgradeCard = this._card as VehicleUpgradeCard;
				if (vehicleUpgradeCard != null)
				{
					vehicleUpgradeCard.UpgradeCategory.Upgradable.CardsCollectedChanged += this.OnUpgradableCardsCollectedChanged;
				}
			}

			protected override void UnsubscribeEvents()
			{
				VehicleCard vehicleCard = this._card as VehicleCard;
				if (vehicleCard != null)
				{
					vehicleCard.Vehicle.Upgradable.CardsCollectedChanged -= this.OnUpgradableCardsCollectedChanged;
				}
				VehicleUpgradeCard vehicleUpgradeCard = this._card as VehicleUpgradeCard;
				if (vehicleUpgradeCard != null)
				{
					vehicleUpgradeCard.UpgradeCategory.Upgradable.CardsCollectedChanged -= this.OnUpgradableCardsCollectedChanged;
				}
				base.UnsubscribeEvents();
			}

			private void OnUpgradableCardsCollectedChanged(int cards)
			{
				base.CheckCanExecute();
			}

			private ICard _card;
		}
	}
}
