/*
 * Shows a vehicle under this transform, either spawned from a prefab or taken from an existing
 * Vehicle. Spawned vehicles are marked IsInstantiated, so Hide destroys them. Adopted ones keep
 * the flag false, are never destroyed by Hide, and are returned to their former parent when this
 * component is destroyed.
 */
using ParkingMania2.UGUI.Extension;
using ParkingMania2.PrefabManagement;
using ParkingMania2.Vehicles;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Helpers {
	public class VehicleVisualizer : BaseVisualizer {
		public GameObject Vehicle;
		/// <summary>
		/// Parent of an adopted vehicle, used by OnDestroy to give it back.
		/// </summary>
		Transform _previousParent;
		ParkingMania2.Vehicles.Vehicle _vehicleInstance;

		public ParkingMania2.Vehicles.Vehicle VehicleInstance {
			get { return _vehicleInstance; }
			// Hide runs first, destroying a spawned vehicle, and leaves IsInstantiated false, so
			// the adopted vehicle is only reparented, never owned.
			set {
				Hide();
				_vehicleInstance = value;
				if (_vehicleInstance != null) {
					Instance = _vehicleInstance.gameObject;
					_previousParent = _vehicleInstance.transform.parent;
					Instance.transform.parent = transform;
				}
			}
		}

		/// <summary>
		/// Only adopted vehicles are returned; spawned ones are destroyed along with this object as
		/// its children.
		/// </summary>
		void OnDestroy() {
			if (!IsInstantiated && Instance != null) {
				Instance.transform.parent = _previousParent;
			}
		}

		public override bool Show() {
			if (Vehicle != null && Instance == null) {
				IsInstantiated = true;
				_vehicleInstance = ResourceManager.Instance.Instantiate<ParkingMania2.Vehicles.Vehicle>(Vehicle, transform.position,
					transform.rotation);
				Instance = _vehicleInstance.gameObject;
				Instance.transform.parent = transform;
				// The instance takes the prefab's name.
				Instance.name = Vehicle.name;
				UGUITools.GetOrCreateComponent<FreezingObject>(Instance.gameObject);

				Instance.SetActive(true);
				return true;
			}
			else if (Instance) {
				UGUITools.GetOrCreateComponent<FreezingObject>(Instance.gameObject);
				Instance.SetActive(true);
				return true;
			}

			return false;
		}

		/// <summary>
		/// _vehicleInstance is cleared only when the base actually destroyed something, so an
		/// adopted reference survives.
		/// </summary>
		public override bool Hide() {
			if (base.Hide()) {
				_vehicleInstance = null;
				return true;
			}

			return false;
		}
	}
}
