namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	/// <summary>
	/// Custom skin colour swatch.
	/// </summary>
	public interface IVehicleSkinCustomColorView : IAbstractVehicleSkinColorView
	{
	}
}
