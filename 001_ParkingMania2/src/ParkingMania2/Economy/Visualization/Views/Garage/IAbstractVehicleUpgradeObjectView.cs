/*
 * Vehicle upgrade object view whose only setter is a color index.
 */
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	public interface IAbstractVehicleUpgradeObjectView : IView
	{
		void					SetColorIndex(int colorIndex);
	}
}
