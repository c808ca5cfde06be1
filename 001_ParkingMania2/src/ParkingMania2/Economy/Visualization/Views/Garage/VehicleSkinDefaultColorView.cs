/*
 * Skin colour view that differs from its base only by creating a VehicleSkinDefaultColorPresenter
 * bound to itself.
 */
namespace ParkingMania2.Economy.Visualization.Views.Garage
{
  public class VehicleSkinDefaultColorView : AbstractVehicleSkinColorView,
    IVehicleSkinDefaultColorView
  {
    #region Methods

    protected override Presenters.IEntityPresenter CreatePresenter()
    {
      return new Presenters.Garage.VehicleSkinDefaultColorPresenter(this);
    }

    #endregion
  }
}
