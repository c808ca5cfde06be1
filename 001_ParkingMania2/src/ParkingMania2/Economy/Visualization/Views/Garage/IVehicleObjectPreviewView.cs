namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	/// <summary>
	/// Vehicle rendered for a preview.
	/// </summary>
	public interface IVehicleObjectPreviewView : IAbstractVehicleObjectPreviewView
	{
	}
}
