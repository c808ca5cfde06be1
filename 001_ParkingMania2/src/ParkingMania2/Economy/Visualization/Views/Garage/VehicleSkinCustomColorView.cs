/*
 * A skin colour view that, after the base colour handling, tints its image with the button colour
 * at the chosen index. That colour comes from the skin upgrade prefab of the colour model's skin,
 * and the view creates a VehicleSkinCustomColorPresenter for itself.
 */
namespace ParkingMania2.Economy.Visualization.Views.Garage
{
  using UnityEngine;
  using UnityEngine.UI;

  using ParkingMania2.Economy.Existing;
  using ParkingMania2.Vehicles.Upgrades;

  public class VehicleSkinCustomColorView : AbstractVehicleSkinColorView,
    IVehicleSkinCustomColorView
  {
    #region Methods

    protected override Presenters.IEntityPresenter CreatePresenter()
    {
      return new Presenters.Garage.VehicleSkinCustomColorPresenter(this);
    }

    public override void SetColorIndex(int colorIndex)
    {
      base.SetColorIndex(colorIndex);

      VehicleUpgradeColor colorModel = EntityContainer.Instance.GetModelById<VehicleUpgradeColor>(Id);
      SkinUpgrade skinObject = WorldContainer.Instance.GetVehicleUpgradeObjectPrefab(colorModel.VehicleSkin.Id) as SkinUpgrade;
      // If the prefab is missing or is not a SkinUpgrade, the image keeps its current colour.
      if (skinObject != null)
      {
        Color color = skinObject.ButtonColors[colorIndex];
        // Alpha is forced to 1 so the swatch is opaque whatever alpha ButtonColors holds.
        color.a = 1f;
        _image.color = color;
      }
    }

    #endregion
  }
}
