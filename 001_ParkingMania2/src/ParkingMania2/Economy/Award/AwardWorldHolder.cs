/*
 * Pairs an award with a world position and angle and passes the entity lifecycle on to it.
 * Register and Initialize run the holder's base step first and then the award's. Unregister runs
 * the award's step before the base, while Uninitialize runs the base first and skips the award
 * when the base returns false.
 */
using FullSerializer;
using ParkingMania2.Economy.Config;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.Economy.Award
{
	/// <summary>
	/// An award placed in the world (e.g. a coin); the config sets its position by Id.
	/// </summary>
	[fsObject]
	public class AwardWorldHolder : AbstractEntity, IConfigurable
	{
		/// <summary>
		/// Award stays null after this constructor, yet Register and Initialize call into it, so it
		/// must be assigned first.
		/// </summary>
		public AwardWorldHolder()
		{}

		public AwardWorldHolder(IAward award, Vector3g position, float angle)
		{
			Award = award;
			Position = position;
			Angle = angle;
		}

		public IAward Award { get; set; }

		public Vector3g Position { get; set; }

		public float Angle { get; set; }

		public void ApplyConfig(IConfig config)
		{
			config.Update(this);
		}

		public override void Register(IEntityContainer container)
		{
			base.Register(container);
			Award.Register(container);
		}

		public override void Unregister(IEntityContainer container)
		{
			Award.Unregister(container);
			base.Unregister(container);
		}

		public override bool Initialize()
		{
			if (!base.Initialize())
				return false;

			Award.Initialize();
			return true;
		}

		public override bool Uninitialize()
		{
			if (!base.Uninitialize())
				return false;

			Award.Uninitialize();
			return true;
		}
	}
}
