/*
 * The regular vehicle preview view; each instance builds a VehicleObjectPreviewPresenter for
 * itself when the base view asks for a presenter.
 */
using UnityEngine;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Garage;

namespace ParkingMania2.Economy.Visualization.Views.Garage
{
    public class VehicleObjectPreviewView : AbstractVehicleObjectPreviewView, IVehicleObjectPreviewView
    {
        protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleObjectPreviewPresenter (this);
		}
    }
}
