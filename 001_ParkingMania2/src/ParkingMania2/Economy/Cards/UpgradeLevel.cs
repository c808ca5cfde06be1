namespace ParkingMania2.Economy.Cards
{
	/// <summary>
	/// Plain level step: the cards (for the player: experience) it takes.
	/// </summary>
	public class UpgradeLevel : IUpgradeLevel
	{
		public UpgradeLevel(int requiredCards)
		{
			RequiredCards = requiredCards;
		}

		public int RequiredCards { get; private set; }

		public virtual void Accumulate(IUpgradeLevel previous)
		{
		}
	}
}
