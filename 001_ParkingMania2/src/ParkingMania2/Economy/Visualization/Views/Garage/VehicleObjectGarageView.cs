/*
 * Shows a vehicle as a garage exhibit. After base creation, the vehicle is moved under the garage
 * scene, turned to the camera's default angle, and rested on the floor with its wheels reset. Its
 * shadow and lights are set for display. The vehicle's active state follows this view through
 * OnEnable and OnDisable. Fitting or removing wheels resets them and re-rests the vehicle, since
 * its lowest point changes.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Garage;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.Vehicles;
using ParkingMania2.Vehicles.Upgrades;
using ParkingMania2.Vehicles.VehiclesPhysics;
using UnityEngine;
using System;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Effects;
using ParkingMania2.Geometry;

namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	public class VehicleObjectGarageView : AbstractVehicleObjectView, IVehicleObjectGarageView
	{
		protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleObjectGaragePresenter (this);
		}

		/// <summary>
		/// This always disables the view, so the vehicle is hidden as well through OnDisable.
		/// </summary>
		public override void DestroyView (bool andDisable = false)
		{
			base.DestroyView (true);
		}

		#region MonoBehaviour

		protected override void OnEnable ()
		{
			base.OnEnable ();
			if (Vehicle != null) 
			{
				Vehicle.gameObject.SetActive (true);
			}
		}

		protected override void OnDisable ()
		{
			if (Vehicle != null) 
			{
				Vehicle.gameObject.SetActive (false);
			}
			base.OnDisable ();
		}

		#endregion

		protected override void CreateVehicleObject (string id)
		{
			base.CreateVehicleObject (id);

			// The world position kept by SetParent is overwritten straight after by
			// UpdatePosition.
			Vehicle.transform.SetParent (UGUIRoot.Instance.GarageScene.transform, true);

			Vehicle.transform.localRotation = Quaternion.Euler (0, CameraGarage.Instance.DefaultCarRotation, 0f);
			// Wheels are reset before UpdatePosition measures the lowest point, so the height is
			// taken from the wheels' reset pose.
			Vehicle.VehiclePhysics.ResetWheelsPositions (0f);

			UpdatePosition ();

			if (Vehicle.VehiclePhysics is WheelVehiclePhysicsWP7)
			{
				var shadow = Vehicle.VehiclePhysics as WheelVehiclePhysicsWP7;
				shadow.ResetShadow ();
				var shadowPos = shadow.Shadow.transform.position;
				// The shadow sits 0.05 above the garage floor height.
				shadowPos.y = UGUIRoot.Instance.GarageScene.transform.position.y + 0.05f;
				shadow.Shadow.transform.position = shadowPos;

				shadow.Shadow.SetActive (true);
				shadow.HeadLights.SetActive (true);
				shadow.RearLights.SetActive (true);
				shadow.StopLights.SetActive (false);
			}

			// This matches the vehicle to the view's enabled state, so a vehicle created while the
			// view is disabled stays hidden.
			Vehicle.gameObject.SetActive(enabled);

			Vehicle.UpgradeInstalled += OnVehicleUpgradeInstalled;
			Vehicle.UpgradeUninstalled += OnVehicleUpgradeUninstalled;
		}

		protected override void DestroyVehicleObject ()
		{
			Vehicle.UpgradeInstalled -= OnVehicleUpgradeInstalled;
			Vehicle.UpgradeUninstalled -= OnVehicleUpgradeUninstalled;

			base.DestroyVehicleObject ();
		}

		/// <summary>
		/// The position is zeroed first, then raised by the gap between the floor and the lowest
		/// point. With the floor at y 0 and the lowest point at -0.3, the vehicle rises by 0.3.
		/// </summary>
		private void UpdatePosition ()
		{
			Vehicle.transform.localPosition = Vector3.zero;

			var lowestPoint = Vehicle.VehiclePhysics.GetLowestPoint ();
			Vehicle.transform.localPosition += Vector3.up * (UGUIRoot.Instance.GarageScene.transform.position.y - lowestPoint.y);
		}

		#region Vehicle upgrade notify

		private void OnVehicleUpgradeInstalled(AbstractUpgrade upgrade)
		{
			if (upgrade.Type == Existing.UpgradeType.Wheels)
			{
				Vehicle.VehiclePhysics.ResetWheelsPositions (0f);
				UpdatePosition ();
			}
		}

		private void OnVehicleUpgradeUninstalled(AbstractUpgrade upgrade)
		{
			if (upgrade.Type == Existing.UpgradeType.Wheels)
			{
				Vehicle.VehiclePhysics.ResetWheelsPositions (0f);
				UpdatePosition ();
			}
		}

		#endregion
	}
}
