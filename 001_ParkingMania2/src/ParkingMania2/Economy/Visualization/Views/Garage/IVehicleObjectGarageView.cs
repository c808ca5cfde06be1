namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	/// <summary>
	/// Vehicle standing in the garage.
	/// </summary>
	public interface IVehicleObjectGarageView : IAbstractVehicleObjectView
	{
	}
}
