/*
 * Plays an Animator-driven cut scene over physics objects and, optionally, the main camera. Start
 * freezes child rigidbodies and vehicles, attaches the camera to an animated transform, then
 * enables the Animator. Reaching the "End" state, either by playing through or through Skip, makes
 * CutSceneEnd call EndStateEntered. That undoes the setup and raises CutSceneEnded.
 */
using System;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.Vehicles;
using ParkingMania2.MissionLogic.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.MissionLogic.CutScenes {
	[RequireComponent(typeof(Animator))]
	public class CutScene : MonoBehaviour {
		/// <summary>
		/// The name must match the Animator state that carries the CutSceneEnd behaviour, or the
		/// cleanup never runs.
		/// </summary>
		public const string EndStateName = "End";

		[SerializeField]
		Transform _cameraTransform;
		[SerializeField]
		VehicleVisualizer _playerVisualizer;
		[SerializeField]
		bool _disableControls;

		Animator _animator;
		/// <summary>
		/// World pose of the camera, saved in Init and put back in Uninit.
		/// </summary>
		Quaternion _cameraRot;
		Vector3 _cameraPos;
		Vector3 _cameraScale;

		public event Action<CutScene> CutSceneEnded;

		void Awake() {
			_animator = GetComponent<Animator>();
		}

		/// <summary>
		/// Init runs before the Animator is enabled, so the first animated frame already has frozen
		/// physics and the camera attached.
		/// </summary>
		void Start() {
			_animator = GetComponent<Animator>();
			Init();
			_animator.enabled = true;
		}

		/// <summary>
		/// A zero-length cross-fade jumps straight to End, which starts the same cleanup as a
		/// normal finish.
		/// </summary>
		public void Skip() {
			_animator.CrossFade(EndStateName, 0f);
		}

		public void EndStateEntered() {
			Uninit();
			if (CutSceneEnded != null) {
				CutSceneEnded(this);
			}
		}

		/// <summary>
		/// Kinematic rigidbodies and disabled vehicles let the animation move objects without
		/// physics or driving code pushing back.
		/// </summary>
		void Init() {
			var rbs = GetComponentsInChildren<Rigidbody>();
			var cs = GetComponentsInChildren<Vehicle>();
			for (int i = 0; i < rbs.Length; i++) {
				rbs[i].isKinematic = true;
			}

			for (int i = 0; i < cs.Length; i++) {
				cs[i].enabled = false;
				cs[i].VehiclePhysics.Enabled = false;
			}

			// The camera's world pose is saved, and it is parented with an identity local pose, so
			// it follows _cameraTransform exactly.
			if (_cameraTransform != null) {
				_cameraPos = CameraMovement.Instance.transform.position;
				_cameraRot = CameraMovement.Instance.transform.rotation;
				_cameraScale = CameraMovement.Instance.transform.localScale;
				CameraMovement.Instance.enabled = false;
				CameraMovement.Instance.transform.parent = _cameraTransform;
				CameraMovement.Instance.transform.localPosition = Vector3.zero;
				CameraMovement.Instance.transform.localRotation = Quaternion.identity;
				CameraMovement.Instance.transform.localScale = Vector3.one;
			}
		}

		/// <summary>
		/// Rigidbodies and vehicles are all switched back on, whatever state they had before Init.
		/// </summary>
		void Uninit() {
			var rbs = GetComponentsInChildren<Rigidbody>();
			var cs = GetComponentsInChildren<Vehicle>();
			for (int i = 0; i < rbs.Length; i++) {
				rbs[i].isKinematic = false;
			}

			for (int i = 0; i < cs.Length; i++) {
				cs[i].enabled = true;
				cs[i].VehiclePhysics.Enabled = true;
			}

			if (_cameraTransform != null) {
				// Unparenting comes first so the saved values are applied as world values.
				CameraMovement.Instance.transform.parent = null;
				CameraMovement.Instance.transform.position = _cameraPos;
				CameraMovement.Instance.transform.rotation = _cameraRot;
				CameraMovement.Instance.transform.localScale = _cameraScale;
				CameraMovement.Instance.enabled = true;
			}
		}
	}
}
