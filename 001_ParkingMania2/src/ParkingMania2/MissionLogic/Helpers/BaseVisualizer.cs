/*
 * Base for components that show a spawned object and destroy it again. It tracks whether this
 * component created the current Instance.
 */
using UnityEngine;

namespace ParkingMania2.MissionLogic.Helpers {
	public abstract class BaseVisualizer : MonoBehaviour {
		public virtual GameObject Instance { get; set; }

		public bool IsInstantiated { get; protected set; }

		/// <summary>
		/// Destroys only when IsInstantiated is set, and returns whether it did. Outside play mode
		/// it uses DestroyImmediate, because deferred Destroy is not allowed in the editor.
		/// </summary>
		public virtual bool Hide() {
			if (IsInstantiated) {
				if (Application.isPlaying) {
					if (Instance != null) {
						Destroy(Instance);
					}
				}
				else {
					DestroyImmediate(Instance);
				}
				IsInstantiated = false;
				Instance = null;
				return true;
			}

			return false;
		}

		public abstract bool Show();

		/// <summary>
		/// On enabling, a missing instance is created through Show.
		/// </summary>
		public virtual void OnEnable() {
			if (Instance == null) {
				Show();
			}
		}
	}
}
