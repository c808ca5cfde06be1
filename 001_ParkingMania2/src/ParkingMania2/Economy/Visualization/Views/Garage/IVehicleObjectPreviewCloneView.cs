namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	/// <summary>
	/// Vehicle rendered for a preview in a dialog.
	/// </summary>
	public interface IVehicleObjectPreviewCloneView : IAbstractVehicleObjectPreviewView
	{
	}
}
