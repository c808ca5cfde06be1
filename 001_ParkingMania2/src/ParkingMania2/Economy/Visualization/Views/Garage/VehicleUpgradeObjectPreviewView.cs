/*
 * Upgrade object view for previews; it differs from its base only by creating a
 * VehicleUpgradeObjectPreviewPresenter that gets this view.
 */
namespace ParkingMania2.Economy.Visualization.Views.Garage
{
  using ParkingMania2.Vehicles.Upgrades;
  using ParkingMania2.Vehicles.VehiclesPhysics;

  public class VehicleUpgradeObjectPreviewView : AbstractVehicleUpgradeObjectView,
    IVehicleUpgradeObjectPreviewView
  {
    #region Methods

    protected override Presenters.IEntityPresenter CreatePresenter()
    {
      return new Presenters.Garage.VehicleUpgradeObjectPreviewPresenter(this);
    }

    #endregion
  }
}
