namespace ParkingMania2.Economy.Visualization.Views.Suitcases
{
	/// <summary>
	/// Suitcase opened by shuffling cards.
	/// </summary>
	public interface IShuffleSuitcaseDialogView : IAbstractSuitcaseDialogView
	{
	}
}
