using ParkingMania2.Economy.Visualization.Views.Garage;

namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
    /// <summary>
    /// Upgrade object on the garage vehicle, painted in the upgrade's selected colour.
    /// </summary>
    public class VehicleUpgradeObjectGaragePresenter : AbstractVehicleUpgradeObjectPresenter<IVehicleUpgradeObjectGarageView>
    {
        public VehicleUpgradeObjectGaragePresenter(IVehicleUpgradeObjectGarageView view) : base(view) { }
    }
}
