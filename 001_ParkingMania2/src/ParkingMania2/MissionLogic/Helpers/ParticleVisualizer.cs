/*
 * Shows a particle-system prefab under this transform, or reuses an assigned instance. New spawns
 * are tinted with Color. Both paths add a FreezingObject, activate the object and enable every
 * collider under it.
 */
using ParkingMania2.UGUI.Extension;
using ParkingMania2.PrefabManagement;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Helpers {
	public class ParticleVisualizer : BaseVisualizer {
		[SerializeField]
		protected GameObject _instance;
		[SerializeField]
		protected ParticleSystem _particleInstance;
		public GameObject Prefab;
		public Color Color = Color.white;

		public ParticleSystem ParticleInstance {
			get { return _particleInstance; }
		}

		public override GameObject Instance {
			get { return _instance; }
			set { _instance = value; }
		}

		/// <summary>
		/// Like ObjectVisualizer, this marks any existing instance for destruction, even one
		/// assigned in the scene.
		/// </summary>
		public override bool Hide() {
			if (Instance != null) {
				IsInstantiated = true;
			}

			return base.Hide();
		}

		public override bool Show() {
			if (Prefab != null && Instance == null) {
				IsInstantiated = true;
				_particleInstance = ResourceManager.Instance.Instantiate<ParticleSystem>(Prefab,
					transform.position,
					transform.rotation);
				// The tint is applied only when spawning; a reused instance keeps its own start
				// color.
				_particleInstance.startColor = Color;
				Instance = _particleInstance.gameObject;
				Instance.transform.parent = transform;
				// The prefab's scale is restored after parenting.
				Instance.transform.localScale = Prefab.transform.localScale;
				UGUITools.GetOrCreateComponent<FreezingObject>(Instance.gameObject);

				Instance.SetActive(true);

				var cols = Instance.GetComponentsInChildren<Collider>(true);
				foreach (var col in cols) {
					col.enabled = true;
				}

				return true;
			}
			else if (Instance) {
				UGUITools.GetOrCreateComponent<FreezingObject>(Instance.gameObject);
				Instance.SetActive(true);

				var cols = Instance.GetComponentsInChildren<Collider>(true);
				foreach (var col in cols) {
					col.enabled = true;
				}

				return true;
			}

			// False means neither a prefab nor an instance was available.
			return false;
		}
	}
}
