namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Lists the three unlock label states, from none to unlocked.
	/// </summary>
	public enum UnlockLabelState
	{
		UnlockNone,
		LevelUnlocked,
		Unlocked
	}
}
