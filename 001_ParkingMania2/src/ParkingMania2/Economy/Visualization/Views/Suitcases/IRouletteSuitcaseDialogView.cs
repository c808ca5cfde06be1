namespace ParkingMania2.Economy.Visualization.Views.Suitcases
{
	/// <summary>
	/// Suitcase opened as a roulette.
	/// </summary>
	public interface IRouletteSuitcaseDialogView : IAbstractSuitcaseDialogView
	{
	}
}
