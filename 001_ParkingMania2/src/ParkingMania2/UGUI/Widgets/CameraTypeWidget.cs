/*
 * Button widget that switches the camera type setting and mirrors the current type through an
 * animator trigger. Start syncs the visuals once. OnEnable subscribes the click handler and
 * CameraTypeChanged, and OnDisable unsubscribes both before the base teardown.
 */
using ParkingMania2.Economy;
using ParkingMania2.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets
{
    public class CameraTypeWidget : BaseWidget
    {
        [SerializeField] private Button _cameraTypeButton;
        
        
        protected override void Start()
        {
            base.Start();
            
            UpdateCameraTypeButton(PlayerManager.Settings.CameraSettings.CameraType);
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();

            _cameraTypeButton.onClick.AddListener(OnCameraTypeButtonClick);
            PlayerManager.Settings.CameraSettings.CameraTypeChanged +=
                UpdateCameraTypeButton;
        }
        
        protected override void OnDisable()
        {
            _cameraTypeButton.onClick.RemoveListener(OnCameraTypeButtonClick);
            PlayerManager.Settings.CameraSettings.CameraTypeChanged -=
                UpdateCameraTypeButton;
            
            
            base.OnDisable();
        }
        
        private void UpdateCameraTypeButton(EnumCameraType cameraType)
        {
            // The trigger name is the enum member's name, so the animator needs one trigger for
            // each EnumCameraType value.
            _cameraTypeButton.animator.SetTrigger(cameraType.ToString());
        }
        
        private void OnCameraTypeButtonClick()
        {
            var cameraSettings = PlayerManager.Settings.CameraSettings;
            // FreeMove switches to RightClickMove, and any other type, not only RightClickMove,
            // switches to FreeMove.
            cameraSettings.CameraType = cameraSettings.CameraType != EnumCameraType.FreeMove 
                ? EnumCameraType.FreeMove 
                : EnumCameraType.RightClickMove;
        }
    }
}
