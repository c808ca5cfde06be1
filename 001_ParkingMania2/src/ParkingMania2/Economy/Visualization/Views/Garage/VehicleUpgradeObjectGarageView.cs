/*
 * Upgrade object view that differs from its base only by creating a
 * VehicleUpgradeObjectGaragePresenter bound to itself.
 */
namespace ParkingMania2.Economy.Visualization.Views.Garage
{
  public class VehicleUpgradeObjectGarageView : AbstractVehicleUpgradeObjectView,
    IVehicleUpgradeObjectGarageView
  {
    #region Methods

    protected override Presenters.IEntityPresenter CreatePresenter()
    {
      return new Presenters.Garage.VehicleUpgradeObjectGaragePresenter(this);
    }

    #endregion
  }
}
