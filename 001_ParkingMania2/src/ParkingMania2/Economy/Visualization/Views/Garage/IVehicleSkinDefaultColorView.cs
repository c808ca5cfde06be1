namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	/// <summary>
	/// Default skin colour swatch.
	/// </summary>
	public interface IVehicleSkinDefaultColorView : IAbstractVehicleSkinColorView
	{
	}
}
