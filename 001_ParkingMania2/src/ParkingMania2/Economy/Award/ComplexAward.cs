/*
 * Groups child awards under one award type and passes applying, clearing, registering and
 * initializing on to each child in list order. Base steps run before the children, except in
 * Unregister, where the children go first.
 */
using System.Collections.Generic;
using System.Linq;
using FullSerializer;

namespace ParkingMania2.Economy.Award
{
	/// <summary>
	/// Several awards given together; null entries are left out.
	/// </summary>
	[fsObject]
	public class ComplexAward : AbstractAward
	{
		/// <summary>
		/// The default is AwardType.None with an empty list, so applying it does nothing.
		/// </summary>
		public ComplexAward() : this(AwardType.None, new List<IAward>())
		{}

		public ComplexAward(AwardType awardType, List<IAward> awards) : this(awardType, awards, false)
		{}

		public ComplexAward(AwardType awardType, List<IAward> awards, bool isExtra) : base(awardType)
		{
			// Filtering copies into a new list, so later changes to the caller's list do not reach
			// Awards. A null list makes Where throw.
			Awards = awards.Where(a => a != null).ToList();
			IsExtra = isExtra;
		}

		/// <summary>
		/// Assigning Awards directly skips the null filtering done by the constructor.
		/// </summary>
		public List<IAward> Awards { get; set; }

		public override bool IsExtra { get; set; }

		public override void Clear()
		{
			Awards.ForEach(a => a.Clear());
		}

		protected override void ApplyAwardOnce()
		{
			// Each child goes through its public ApplyAward, so whatever that method does around
			// ApplyAwardOnce happens once per child.
			Awards.ForEach(a => a.ApplyAward());
		}

		public override void Register(IEntityContainer container)
		{
			base.Register(container);
			Awards.ForEach(a => a.Register(container));
		}

		public override void Unregister(IEntityContainer container)
		{
			Awards.ForEach(a => a.Unregister(container));
			base.Unregister(container);
		}

		public override bool Initialize()
		{
			if (!base.Initialize())
				return false;

			Awards.ForEach(a => a.Initialize());
			return true;
		}

		public override bool Uninitialize()
		{
			if (!base.Uninitialize())
				return false;

			Awards.ForEach(a => a.Uninitialize());
			return true;
		}
	}
}
