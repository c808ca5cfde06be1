namespace ParkingMania2.Economy.Visualization.Views.Windows
{
	/// <summary>
	/// Garage view states: none, upgrade, or customize.
	/// </summary>
	public enum GarageViewState
	{
		None,
		Upgrade,
		Customize
	}
}
