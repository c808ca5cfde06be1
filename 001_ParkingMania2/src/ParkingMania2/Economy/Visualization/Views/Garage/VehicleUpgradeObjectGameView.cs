/*
 * Upgrade object view that differs from its base only by creating a
 * VehicleUpgradeObjectGamePresenter bound to itself.
 */
namespace ParkingMania2.Economy.Visualization.Views.Garage
{
  public class VehicleUpgradeObjectGameView : AbstractVehicleUpgradeObjectView,
    IVehicleUpgradeObjectGameView
  {
    #region Methods

    protected override Presenters.IEntityPresenter CreatePresenter()
    {
      return new Presenters.Garage.VehicleUpgradeObjectGamePresenter(this);
    }

    #endregion
  }
}
