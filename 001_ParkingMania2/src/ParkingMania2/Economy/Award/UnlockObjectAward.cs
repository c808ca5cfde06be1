/*
 * Applying the award calls Unlock on Bonus when one is set. Clear drops the reference, so a
 * cleared award unlocks nothing.
 */
using FullSerializer;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Award
{
	/// <summary>
	/// Award that unlocks an object (Bonus).
	/// </summary>
	[fsObject]
	public class UnlockObjectAward : AbstractAward
	{
		public UnlockObjectAward()
		{}

		public UnlockObjectAward(ILockable bonus)
		{
			Bonus = bonus;
		}

		public ILockable Bonus { get; set; }

		public override bool IsExtra { get; set; }

		public override void Clear()
		{
			Bonus = null;
		}

		protected override void ApplyAwardOnce()
		{
			if (Bonus != null)
				Bonus.Unlock();
		}
	}
}
