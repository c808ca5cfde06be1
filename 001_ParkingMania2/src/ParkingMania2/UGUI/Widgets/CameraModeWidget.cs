/*
 * Toggle widget that flips the boolean CameraMode camera setting and shows the current mode
 * through animator triggers. Start syncs the visuals. OnEnable subscribes to the toggle and to
 * CameraModeChanged, and OnDisable removes both, so changes only reach the widget while it is
 * enabled.
 */
using ParkingMania2.Economy;
using ParkingMania2.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets
{
    public class CameraModeWidget : BaseWidget
    {
        [SerializeField] private Toggle _cameraModeButton;
        
        
        protected override void Start()
        {
            base.Start();
            
            UpdateCameraModeButton(PlayerManager.Settings.CameraSettings.CameraMode);
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();

            _cameraModeButton.onValueChanged.AddListener(OnCameraModeButtonClick);
            PlayerManager.Settings.CameraSettings.CameraModeChanged +=
                UpdateCameraModeButton;
        }
        
        protected override void OnDisable()
        {
            _cameraModeButton.onValueChanged.RemoveListener(OnCameraModeButtonClick);
            PlayerManager.Settings.CameraSettings.CameraModeChanged -=
                UpdateCameraModeButton;
            
            
            base.OnDisable();
        }
        
        private void UpdateCameraModeButton(bool isOrto)
        {
            // true selects the "Orthographic" trigger and false selects "Perspective"; the
            // button's animator needs both triggers.
            _cameraModeButton.animator.SetTrigger(isOrto ? "Orthographic" : "Perspective");
        }
        
        /// <summary>
        /// The toggle's value is ignored and the setting is simply inverted, so the visuals follow
        /// through UpdateCameraModeButton when CameraModeChanged is raised.
        /// </summary>
        private void OnCameraModeButtonClick(bool value)
        {
            var cameraSettings = PlayerManager.Settings.CameraSettings;
            cameraSettings.CameraMode = !cameraSettings.CameraMode;
        }
    }
}
