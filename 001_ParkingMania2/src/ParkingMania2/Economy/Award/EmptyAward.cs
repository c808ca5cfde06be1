/*
 * Fills an award slot with a no-op: Clear and ApplyAwardOnce do nothing, and Instance is one
 * shared object.
 */
namespace ParkingMania2.Economy.Award
{
	/// <summary>
	/// Award that gives nothing.
	/// </summary>
	public class EmptyAward : AbstractAward
	{
		public static readonly EmptyAward Instance = new EmptyAward();

		public override bool IsExtra { get; set; }

		public override void Clear()
		{}

		protected override void ApplyAwardOnce()
		{}
	}
}
