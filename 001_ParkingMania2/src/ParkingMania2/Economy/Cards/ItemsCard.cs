/*
 * A card that grants an item quantity. Applying it adds ItemQuantity to the player's inventory and
 * then raises the static CardApplied event, so listeners run only after the inventory holds the
 * items. Cards of the same item type can merge, and the nested ItemQuantity follows the card
 * through register and initialize and through their reverse steps.
 */
using System;
using FullSerializer;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Cards
{
	[fsObject]
	public class ItemsCard : AbstractCard
	{
		public ItemQuantity ItemQuantity;

		public ItemsCard() {}

		public ItemsCard(ItemQuantity itemQuantity) : this(itemQuantity, CardKind.Common) {}
		public ItemsCard(ItemQuantity itemQuantity, int cardCount) : this(itemQuantity, CardKind.Common, cardCount) {}
		public ItemsCard(ItemQuantity itemQuantity, CardKind cardKind) : this(itemQuantity, cardKind, 1) {}
		public ItemsCard(ItemQuantity itemQuantity, CardKind cardKind, int count) : base(cardKind, count)
		{
			ItemQuantity = itemQuantity;
		}

		public static event Action<ItemsCard, ItemQuantity> CardApplied;

		public override void Apply()
		{
			base.Apply();

			PlayerManager.Instance.Player.Inventory.Add(ItemQuantity);

			if (CardApplied != null)
				CardApplied(this, ItemQuantity);
		}

		public override bool CanMerge(ICard otherCard)
		{
			// The cast assumes that base.CanMerge has already rejected cards of other classes.
			return base.CanMerge(otherCard) && ItemQuantity.ItemType == ((ItemsCard) otherCard).ItemQuantity.ItemType;
		}

		public override void Merge(ICard otherCard)
		{
			// Non-card items pool their quantities, so 3 merged with 2 gives 5; card-kind items
			// are merged by the base instead.
			if (ItemQuantity.ItemKind != ItemKind.Card)
				ItemQuantity.Add(((ItemsCard) otherCard).ItemQuantity.Quantity);
			else
				base.Merge(otherCard);
		}

		public override void Register(IEntityContainer container)
		{
			base.Register(container);
			ItemQuantity.Register(container);
		}

		public override void Unregister(IEntityContainer container)
		{
			ItemQuantity.Unregister(container);
			base.Unregister(container);
		}

		public override bool Initialize()
		{
			if (!base.Initialize())
				return false;

			ItemQuantity.Initialize();

			return true;
		}

		public override bool Uninitialize()
		{
			if (!base.Uninitialize())
				return false;

			ItemQuantity.Uninitialize();

			return true;
		}
	}
}
