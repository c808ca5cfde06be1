using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Award
{
	/// <summary>
	/// Queries over award trees (complex awards and the awards they hold).
	/// </summary>
	public static class AwardUtils
	{
		/// <summary>
		/// The award itself when it is a T, else the T awards a complex award holds.
		/// </summary>
		public static IEnumerable<T> GetAwards<T>(this IAward award) where T : IAward
		{
			if (award is T)
				return new[] {(T) award};

			var complexAward = award as ComplexAward;
			return complexAward == null
				? Enumerable.Empty<T>()
				: complexAward.Awards.SelectMany(a => a.GetAwards<T>()).ToList();
		}

		/// <summary>
		/// Money worth of the items an award gives (count times item cost); 0 for null.
		/// </summary>
		public static float GetAwardWeight(IAward award)
		{
			if (award == null)
				return 0f;

			return award.GetAwards<ItemsAward>().SelectMany(a => a.Items)
				.Sum(i => (float) i.Quantity * System.Math.Max(1L, ItemManager.GetItemCost(i.ItemType)));
		}

		public static long GetBaseExperienceAwardQuantity(this IAward award)
		{
			return GetBaseQuantity(award, ItemType.Experience);
		}

		public static long GetBaseMoneyAwardQuantity(this IAward award)
		{
			return GetBaseQuantity(award, ItemType.Money);
		}

		private static long GetBaseQuantity(IAward award, ItemType itemType)
		{
			if (award == null)
				return 0L;

			return award.GetAwards<ItemsAward>().SelectMany(a => a.BaseItems)
				.Where(i => i.ItemType == itemType).Sum(i => i.Quantity);
		}
	}
}
