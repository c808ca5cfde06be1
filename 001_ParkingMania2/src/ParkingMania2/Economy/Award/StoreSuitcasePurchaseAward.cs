/*
 * Builds its suitcase from the store suitcase purchase whose Id matches StoreSuitcasePurchaseId in
 * the player's game store, passing this award's AwardType. When no purchase matches, the suitcase
 * built by the base SuitcaseAward is used instead.
 */
using System.Linq;
using FullSerializer;

namespace ParkingMania2.Economy.Award
{
	/// <summary>
	/// Suitcase award that gives, for free, the suitcase of a store suitcase purchase.
	/// </summary>
	[fsObject]
	public class StoreSuitcasePurchaseAward : SuitcaseAward
	{
		public StoreSuitcasePurchaseAward()
		{}

		public StoreSuitcasePurchaseAward(AwardType awardType, string storeSuitcasePurchaseId)
			: base(awardType, SuitcaseType.Store, Existing.VehicleKind.Universal, 0)
		{
			StoreSuitcasePurchaseId = storeSuitcasePurchaseId;
		}

		public string StoreSuitcasePurchaseId { get; set; }

		protected override Suitcase CreateSuitcase()
		{
			var purchase = PlayerManager.Instance.Player.GameStore.SuitcasePurchases
				.FirstOrDefault(p => p.Id == StoreSuitcasePurchaseId);
			return purchase != null ? purchase.CreateSuitcase(AwardType) : base.CreateSuitcase();
		}
	}
}
