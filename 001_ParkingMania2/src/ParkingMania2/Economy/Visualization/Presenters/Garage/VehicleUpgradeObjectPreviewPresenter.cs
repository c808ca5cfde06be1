using ParkingMania2.Economy.Visualization.Views.Garage;

namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
    /// <summary>
    /// Upgrade object on the preview vehicle, painted in the upgrade's selected colour.
    /// </summary>
    public class VehicleUpgradeObjectPreviewPresenter : AbstractVehicleUpgradeObjectPresenter<IVehicleUpgradeObjectPreviewView>
    {
        public VehicleUpgradeObjectPreviewPresenter(IVehicleUpgradeObjectPreviewView view) : base(view) { }
    }
}
