/*
 * Base award in which ApplyAward calls ApplyAwardOnce only while IsApplied is false, then sets
 * IsApplied and raises AwardApplied. Subclasses supply the effect, Clear and IsExtra.
 */
using System;

namespace ParkingMania2.Economy.Award
{
	public abstract class AbstractAward : AbstractEntity, IAward
	{
		public abstract bool IsExtra { get; set; }
		
		protected AbstractAward() : this(AwardType.None)
		{}

		protected AbstractAward(AwardType awardType)
		{
			AwardType = awardType;
		}

		public event Action<IAward> AwardApplied;
		public AwardType AwardType { get; set; }
		public bool IsApplied { get; set; }

		public abstract void Clear();

		protected abstract void ApplyAwardOnce();
		
		public virtual void ApplyAward()
		{
			if (!IsApplied)
			{
				ApplyAwardOnce();
				DoAwardApplied();
			}
		}

		protected void DoAwardApplied()
		{
			IsApplied = true;
			if (AwardApplied != null)
			{
				AwardApplied(this);
			}
		}
	}
}
