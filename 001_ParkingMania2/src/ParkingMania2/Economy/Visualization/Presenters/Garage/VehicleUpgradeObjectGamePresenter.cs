using ParkingMania2.Economy.Visualization.Views.Garage;

namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
    /// <summary>
    /// Upgrade object on the game vehicle, painted in the upgrade's selected colour.
    /// </summary>
    public class VehicleUpgradeObjectGamePresenter : AbstractVehicleUpgradeObjectPresenter<IVehicleUpgradeObjectGameView>
    {
        public VehicleUpgradeObjectGamePresenter(IVehicleUpgradeObjectGameView view) : base(view) { }
    }
}
