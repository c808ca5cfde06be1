/*
 * Keeps a static list of light-and-projector fixtures and animates them on and off. Awake records
 * the light's intensity and the projector's local angles, then deactivates its own object and
 * switches both parts off. Start and OnEnable add the fixture once and ask the environment manager
 * to refresh. OnDisable and OnDestroy switch it off and remove it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using ParkingMania2.Engine;

namespace ParkingMania2 {
	public class ProjectorLight : MonoBehaviour {
		public static List<ProjectorLight> ProjectorLights = new List<ProjectorLight>(40);

		Projector _projector;
		Light _light;
		Transform _transform;

		Vector3 _projectorAngles;
		float _lightIntensity;

		public Projector Projector {
			get {
				if (_projector == null) {
					_projector = GetComponent<Projector> ();
				}
				return _projector;
			}
		}

		public Light Light {
			get {
				if (_light == null) {
					_light = GetComponent<Light> ();
				}
				return _light;
			}
		}

		public new Transform Transform {
			get {
				if (_transform == null) {
					_transform = transform;
				}
				return _transform;
			}
		}

		void Awake () {
			if (Light != null) {
				_lightIntensity = Light.intensity;
			}
			if (Projector != null) {
				_projectorAngles = Transform.localRotation.eulerAngles;
			}
			gameObject.SetActive (false);
			Enable (false);
		}

		void Start () {
			Init ();
		}

		void OnEnable () {
			Init ();
		}

		void OnDisable () {
			Uninit ();
		}

		void OnDestroy () {
			Uninit ();
		}

		void Init () {
			if (!ProjectorLights.Contains (this)) {
				ProjectorLights.Add (this);
				if (GameEngine.Instance != null && GameEngine.Instance.EnvironmentManager != null) {
					GameEngine.Instance.EnvironmentManager.UpdateProjectorLights ();
				}
			}
		}

		void Uninit () {
			Enable (false);
			ProjectorLights.Remove (this);
		}

		public void Enable (bool enable) {
			if (Light != null) {
				// Only an off-to-on switch animates. The light fades from 0 to the recorded
				// intensity over a random 3 to 6 seconds, and the projector jumps to 45 degrees
				// pitch, then turns back to its recorded angles in 1.5 seconds.
				if (enable && !Light.enabled) {
					Light.intensity = 0f;
					Light.DOIntensity (_lightIntensity, UnityEngine.Random.Range (3f, 6f));
				}
				Light.enabled = enable;
			}
			if (Projector != null) {
				if (enable && !Projector.enabled) {
					Transform.localRotation = Quaternion.Euler (45f, _projectorAngles.y, _projectorAngles.z);
					Transform.DOLocalRotate (_projectorAngles, 1.5f);
				}
				Projector.enabled = enable;
			}
		}
	}
}
