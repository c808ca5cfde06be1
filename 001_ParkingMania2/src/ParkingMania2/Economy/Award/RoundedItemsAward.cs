/*
 * Presents the wrapped award's items with experience and money rounded to the nearest multiple of
 * a step read from the last successfully loaded config. Other item types pass through unchanged.
 * The base gets the wrapped award's storage and null items. Items is recomputed from Award on
 * every read, so the rounding follows whichever config is current at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Award
{
	/// <summary>
	/// Wraps an items award and rounds experience and money to the steps the config gives
	/// (experience_round, money_round).
	/// </summary>
	[fsObject]
	public class RoundedItemsAward : ItemsAward
	{
		public ItemsAward Award;

		/// <summary>
		/// Award stays null here, and Items, BaseItems and Clear all dereference it.
		/// </summary>
		public RoundedItemsAward()
		{}

		public RoundedItemsAward(ItemsAward award) : this(award.AwardType, award, award.IsExtra)
		{}

		public RoundedItemsAward(ItemsAward award, bool isExtra) : this(award.AwardType, award, isExtra)
		{}

		public RoundedItemsAward(AwardType awardType, ItemsAward award) : this(awardType, award, award.IsExtra)
		{}

		public RoundedItemsAward(AwardType awardType, ItemsAward award, bool isExtra) : base(awardType, award._storage, null, isExtra)
		{
			Award = award;
		}

		public override List<ItemQuantity> Items
		{
			// Each read builds a new list of new ItemQuantity objects, so changing it alters
			// neither award.
			get { return Award.Items.Select(i => new ItemQuantity(i.ItemType, Round(i))).ToList(); }
		}

		public override List<ItemQuantity> BaseItems
		{
			get { return Award.BaseItems; }
		}

		public override void Clear()
		{
			Award.Clear();
		}

		private static long Round(ItemQuantity item)
		{
			var config = ConfigHelper.LastSuccessConfig;
			string expression = null;
			if (config != null && item.ItemType == ItemType.Experience)
				expression = config.GlobalVariables.ExperienceRoundExpression;
			else if (config != null && item.ItemType == ItemType.Money)
				expression = config.GlobalVariables.MoneyRoundExpression;

			// Without a config, for other item types, or with an empty expression, the quantity is
			// returned unchanged.
			if (string.IsNullOrEmpty(expression))
				return item.Quantity;

			var step = ExpressionParser.ParseArithmetic(expression).Evaluate();
			// Example: 1234 with step 100 gives 12.34, rounded to 12, so 1200. Math.Round rounds
			// halves to even, so 1250 becomes 12 × 100 = 1200. A step of zero or less leaves the
			// quantity unchanged.
			return step > 0f ? (long) (Math.Round(item.Quantity / step) * step) : item.Quantity;
		}
	}
}
