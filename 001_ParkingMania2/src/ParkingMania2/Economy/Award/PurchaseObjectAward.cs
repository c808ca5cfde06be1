/*
 * Applying the award calls Purchase on Bonus. Clear drops the reference, and after that the null
 * check makes applying do nothing.
 */
using FullSerializer;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Award
{
	/// <summary>
	/// Award that gives an object as bought (Bonus).
	/// </summary>
	[fsObject]
	public class PurchaseObjectAward : AbstractAward
	{
		public PurchaseObjectAward()
		{}

		public PurchaseObjectAward(IPurchasable bonus)
		{
			Bonus = bonus;
		}

		public IPurchasable Bonus { get; set; }

		public override bool IsExtra { get; set; }

		public override void Clear()
		{
			Bonus = null;
		}

		protected override void ApplyAwardOnce()
		{
			if (Bonus != null)
				Bonus.Purchase();
		}
	}
}
