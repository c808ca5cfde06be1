/*
 * A clone preview view that creates the same VehicleObjectPreviewPresenter as the regular preview.
 * Only its IVehicleObjectPreviewCloneView interface sets it apart.
 */
using UnityEngine;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Garage;

namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	public class VehicleObjectPreviewCloneView : AbstractVehicleObjectPreviewView, IVehicleObjectPreviewCloneView
	{
		protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleObjectPreviewPresenter (this);
		}
	}
}
