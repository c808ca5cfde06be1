/*
 * Shows a vehicle object as a hidden preview under the shared preview root and renders it into a
 * render texture that is created on first use. CreateVehicleObject places the vehicle under the
 * root, turns it to the garage's default angle, resets its wheels and rests it on the root's
 * height. For WP7 wheel physics it also places the shadow and sets the lights, then hides the
 * vehicle. UpdatePreviewTexture shows the vehicle only long enough for the preview camera to draw
 * it on the vehicle layer. Installing or removing a wheel upgrade seats the vehicle again, and
 * OnDestroy releases the texture.
 */
namespace ParkingMania2.Economy.Visualization.Views.Garage
{
  using UnityEngine;

  using ParkingMania2.Vehicles.VehiclesPhysics;

  public abstract class AbstractVehicleObjectPreviewView : AbstractVehicleObjectView,
    IAbstractVehicleObjectPreviewView
  {
    #region Fields

    /// <summary>
    /// Built once by CreatePreviewRenderTexture and reused on later calls; OnDestroy releases and
    /// clears it.
    /// </summary>
    private RenderTexture _previewTexture;

    [SerializeField]
    protected int _textureWidth = 256;
    [SerializeField]
    protected int _textureHeight = 256;

    #endregion
    #region Unity API

    protected override void OnDestroy()
    {
      base.OnDestroy();

      if (_previewTexture != null)
      {
        // Frees the texture's GPU memory; clearing the field afterwards means any later request
        // builds a new texture.
        _previewTexture.Release();
        _previewTexture = null;
      }
    }

    #endregion

    public void UpdatePreviewTexture()
    {
      CreatePreviewRenderTexture();

      // Important - must be enabled before use
      Vehicle.gameObject.SetActive(true);
      WorldContainer.Instance.PreviewCamera.GetPreview(Vehicle.gameObject, Layers.LayerMaskVehicles, _previewTexture);
      // The vehicle goes back to being hidden, as CreateVehicleObject left it, so it only shows
      // during the render.
      Vehicle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Creates the texture if needed, so callers get a texture even before the first render; until
    /// UpdatePreviewTexture runs, it holds nothing drawn.
    /// </summary>
    public object GetPreviewTexture()
    {
      CreatePreviewRenderTexture();
      return _previewTexture;
    }

    private void CreatePreviewRenderTexture()
    {
      if (_previewTexture == null)
      {
        // Uses ARGBHalf where the platform supports it as a render target, otherwise the default
        // format.
        RenderTextureFormat format =
          SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf) ?
          RenderTextureFormat.ARGBHalf :
          RenderTextureFormat.Default;
        // 256 by 256 pixels with a 16-bit depth buffer.
        _previewTexture = new RenderTexture(
          256, 256, 16,
          format);
        _previewTexture.antiAliasing = 2;
        _previewTexture.filterMode = FilterMode.Bilinear;
        // Allocates the GPU resource now instead of at first use.
        _previewTexture.Create();
      }
    }

    protected override void CreateVehicleObject(string id)
    {
      base.CreateVehicleObject(id);

      Vehicle.transform.SetParent(WorldContainer.Instance.PreviewRoot.transform, true);
      Vehicle.transform.localRotation = Quaternion.Euler(0.0f, CameraGarage.Instance.DefaultCarRotation, 0.0f);
      Vehicle.VehiclePhysics.ResetWheelsPositions(0.0f);
      // Runs after the wheel reset, so GetLowestPoint measures the reset wheels; the wheel upgrade
      // handlers use the same order.
      UpdatePosition();

      if (Vehicle.VehiclePhysics is WheelVehiclePhysicsWP7)
      {
        WheelVehiclePhysicsWP7 vehiclePhysics = Vehicle.VehiclePhysics as WheelVehiclePhysicsWP7;
        vehiclePhysics.ResetShadow();
        Vector3 pos = vehiclePhysics.Shadow.transform.position;
        // Puts the shadow 0.05 above the preview root's height, just over the surface the vehicle
        // rests on.
        pos.y = WorldContainer.Instance.PreviewRoot.transform.position.y + 0.05f;
        vehiclePhysics.Shadow.transform.position = pos;
        vehiclePhysics.Shadow.SetActive(true);
        vehiclePhysics.HeadLights.SetActive(true);
        vehiclePhysics.RearLights.SetActive(true);
        vehiclePhysics.StopLights.SetActive(false);
      }
      // Stays hidden until UpdatePreviewTexture turns it on for a render.
      Vehicle.gameObject.SetActive(false);

      // Paired with the removals in DestroyVehicleObject.
      Vehicle.UpgradeInstalled += OnVehicleUpgradeInstalled;
      Vehicle.UpgradeUninstalled += OnVehicleUpgradeUninstalled;
    }

    protected override void DestroyVehicleObject()
    {
      // Removed before the base call destroys the vehicle, while Vehicle can still be reached.
      Vehicle.UpgradeInstalled -= OnVehicleUpgradeInstalled;
      Vehicle.UpgradeUninstalled -= OnVehicleUpgradeUninstalled;

      base.DestroyVehicleObject();
    }

    /// <summary>
    /// Zeroes the local position, then lifts the vehicle by the gap between the root's height and
    /// its lowest point. For example, with the root at y = 2 and the lowest point at y = 1.6, the
    /// vehicle moves up 0.4 so that point touches the root's height.
    /// </summary>
    private void UpdatePosition()
    {
      Vehicle.transform.localPosition = Vector3.zero;
      Vector3 lowestPoint = Vehicle.VehiclePhysics.GetLowestPoint();
      Vehicle.transform.localPosition += Vector3.up * (
        WorldContainer.Instance.PreviewRoot.transform.position.y - lowestPoint.y);
    }

    #region Event Handlers

    /// <summary>
    /// Only wheel upgrades change how the vehicle rests, so only they trigger a reset and a new
    /// position; other upgrade types are ignored.
    /// </summary>
    private void OnVehicleUpgradeInstalled(ParkingMania2.Vehicles.Upgrades.AbstractUpgrade upgrade)
    {
      if (upgrade.Type == ParkingMania2.Economy.Existing.UpgradeType.Wheels)
      {
        Vehicle.VehiclePhysics.ResetWheelsPositions(0.0f);
        UpdatePosition();
      }
    }

    private void OnVehicleUpgradeUninstalled(ParkingMania2.Vehicles.Upgrades.AbstractUpgrade upgrade)
    {
      if (upgrade.Type == ParkingMania2.Economy.Existing.UpgradeType.Wheels)
      {
        Vehicle.VehiclePhysics.ResetWheelsPositions(0.0f);
        UpdatePosition();
      }
    }

    #endregion
  }
}
