/*
 * Vehicle object view that adds a preview texture, returned untyped as object, and a way to
 * refresh it.
 */
namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	public interface IAbstractVehicleObjectPreviewView : IAbstractVehicleObjectView
	{
		object						GetPreviewTexture();
		void						UpdatePreviewTexture();
	}
}
