using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Cards
{
	/// <summary>
	/// Vehicle level: cards and price (Requirements) to reach it, its stars and luxury.
	/// </summary>
	public class VehicleSaleInfoLevel : UpgradeLevel
	{
		public VehicleSaleInfoLevel(int requiredCards, int starCount, long luxury, ConversionRule requirements) : base(requiredCards)
		{
			StarCount = starCount;
			Luxury = luxury;
			Requirements = requirements;
		}

		public int StarCount { get; private set; }

		public long Luxury { get; private set; }

		public ConversionRule Requirements { get; private set; }
	}
}
