/*
 * Shows a prefab instance under this transform, or reuses one already assigned in the inspector.
 * Both paths add a FreezingObject, activate the instance and prepare every collider, including
 * ones on inactive children. Each collider is enabled, and its rigidbody is set to the configured
 * kinematic flag and optionally put to sleep.
 */
using ParkingMania2.UGUI.Extension;
using ParkingMania2.PrefabManagement;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Helpers {
	public class ObjectVisualizer : BaseVisualizer {
		[SerializeField]
		protected GameObject _instance;
		public GameObject Prefab;
		[SerializeField]
		bool _isKinematic;
		[SerializeField]
		bool _sleepOnStart = true;

		public override GameObject Instance {
			get { return _instance; }
			set { _instance = value; }
		}

		/// <summary>
		/// Marking an existing instance as instantiated makes the base class destroy even one
		/// assigned in the scene, not just one it spawned.
		/// </summary>
		public override bool Hide() {
			if (Instance != null) {
				IsInstantiated = true;
			}

			return base.Hide();
		}

		public override bool Show() {
			// Spawns only when there is a prefab and no instance; with both present, the existing
			// instance is reused.
			if (Prefab != null && Instance == null) {
				IsInstantiated = true;
				Instance = ResourceManager.Instance.Instantiate(Prefab, transform.position,
					transform.rotation, null, false);
				Instance.transform.parent = transform;
				// The prefab's own scale is restored after parenting.
				Instance.transform.localScale = Prefab.transform.localScale;
				UGUITools.GetOrCreateComponent<FreezingObject>(Instance.gameObject);

				Instance.SetActive(true);

				var cols = Instance.GetComponentsInChildren<Collider>(true);
				foreach (var col in cols) {
					col.enabled = true;
					if (col.attachedRigidbody != null) {
						col.attachedRigidbody.isKinematic = _isKinematic;
						if (_sleepOnStart) {
							// Sleeping keeps a freshly placed rigidbody still until something
							// touches it.
							col.attachedRigidbody.Sleep();
						}
					}
				}

				return true;
			}
			else if (Instance) {
				UGUITools.GetOrCreateComponent<FreezingObject>(Instance.gameObject);
				Instance.SetActive(true);

				var cols = Instance.GetComponentsInChildren<Collider>(true);
				foreach (var col in cols) {
					col.enabled = true;
					if (col.attachedRigidbody != null) {
						col.attachedRigidbody.isKinematic = _isKinematic;
						if (_sleepOnStart) {
							col.attachedRigidbody.Sleep();
						}
					}
				}

				return true;
			}

			// Returns false only when there is neither a prefab nor an instance.
			return false;
		}
	}
}
