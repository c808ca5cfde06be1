using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Cards
{
	/// <summary>
	/// Component level: cards and price (Requirements) to reach it and the parameters it adds.
	/// LevelParams are folded into running totals, so a level holds the bonus of all levels up to
	/// it.
	/// </summary>
	public class UpgradeCategoryLevel : UpgradeLevel
	{
		public UpgradeCategoryLevel(int requiredCards, VehicleParameters levelParams, ConversionRule requirements) : base(requiredCards)
		{
			LevelParams = levelParams;
			Requirements = requirements;
		}

		public VehicleParameters LevelParams { get; private set; }

		public ConversionRule Requirements { get; private set; }

		public long Luxury
		{
			get { return LevelParams.Luxury; }
		}

		public override void Accumulate(IUpgradeLevel previous)
		{
			var previousLevel = previous as UpgradeCategoryLevel;
			if (previousLevel != null)
				LevelParams = LevelParams + previousLevel.LevelParams;
		}
	}
}
