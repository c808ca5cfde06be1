/*
 * Spawns the parking-spot object for a mission target and registers a map marker for it. In play
 * mode Show follows the current player vehicle. It spawns ParkingPrefab slightly above this
 * transform when there is no instance yet, and otherwise only makes sure the existing one has a
 * FreezingObject. OnEnable and OnDisable add and remove the level marker when the parking object's
 * EnableMarker is set.
 */
using ParkingMania2.Engine;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.MissionLogic.Objects;
using ParkingMania2.PrefabManagement;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.Vehicles;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Helpers {
	public class ParkingVisualizer : BaseVisualizer {
		public Vector2 ParkingExtents = Vector2.one;
		public GameObject Vehicle;
		public Material VehicleMaterial;

		public GameObject ParkingPrefab;

		public ParkingObject ParkingInstance;
		public ParkingPlaceVisibility IconType = ParkingPlaceVisibility.CampaignTarget;
		public bool ChangeVisualSize;
		[HideInInspector]
		public BoxCollider BoxCollider;

		/// <summary>
		/// base.OnEnable runs first so Show can create ParkingInstance before its EnableMarker is
		/// read.
		/// </summary>
		public override void OnEnable() {
			base.OnEnable();
			if (ParkingInstance.EnableMarker) {
				// IconType's enum name is used as the marker type string.
				GameEngine.Instance.LevelLogic.AddTarget(transform, IconType.ToString(), true);
			}
		}

		/// <summary>
		/// The null checks cover teardown, when the engine or level logic may already be gone.
		/// </summary>
		public void OnDisable() {
			if (ParkingInstance.EnableMarker && GameEngine.Instance != null && GameEngine.Instance.LevelLogic != null) {
				GameEngine.Instance.LevelLogic.RemoveTarget(transform);
			}
		}

		public override bool Show() {
			// In play mode the player's current vehicle replaces whatever was set in the
			// inspector.
			if (Application.isPlaying && Vehicle != WorldContainer.Instance.CurrentPlayerVehicle) {
				Vehicle = WorldContainer.Instance.CurrentPlayerVehicle.gameObject;
			}

			if (Vehicle != null && ParkingPrefab != null) {
				if (Instance == null) {
					IsInstantiated = true;

					ParkingInstance =
						ResourceManager.Instance.Instantiate<ParkingObject>(ParkingPrefab,
							transform.position + transform.rotation * Vector3.up * 0.2f, transform.rotation);
					Instance = ParkingInstance.gameObject;
					Instance.transform.parent = transform;
					Instance.AddComponent<FreezingObject>();
				}
				else {
					UGUITools.GetOrCreateComponent<FreezingObject>(Instance);
				}
			}


			// Returns true even when nothing was spawned, for example when no prefab is set.
			return true;
		}
	}
}
