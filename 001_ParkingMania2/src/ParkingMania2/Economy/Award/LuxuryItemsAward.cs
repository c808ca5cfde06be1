using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Award
{
	/// <summary>
	/// Wraps an items award and raises its money by the luxury bonus of the player's vehicle
	/// (Player.BonusForLuxury, in percent) at the time it is applied.
	/// </summary>
	[fsObject]
	public class LuxuryItemsAward : ItemsAward
	{
		public ItemsAward Award;

		public LuxuryItemsAward()
		{}

		public LuxuryItemsAward(ItemsAward award) : this(award, award.IsExtra)
		{}

		public LuxuryItemsAward(ItemsAward award, bool isExtra) : base(award.AwardType, award._storage, null, isExtra)
		{
			Award = award;
		}

		public float BonusMultiplier
		{
			get { return 1f + PlayerManager.Instance.Player.BonusForLuxury / 100f; }
		}

		public long ExtraQuantity
		{
			get { return Items.Sum(i => i.Quantity) - Award.Items.Sum(i => i.Quantity); }
		}

		public override List<ItemQuantity> Items
		{
			get
			{
				var multiplier = BonusMultiplier;
				return Award.Items.Select(i => i.ItemType == ItemType.Money
					? new ItemQuantity(i.ItemType, (long) Math.Round(i.Quantity * multiplier))
					: i.Clone()).ToList();
			}
		}

		public override List<ItemQuantity> BaseItems
		{
			get { return Award.BaseItems; }
		}

		public override void Clear()
		{
			Award.Clear();
		}
	}
}
