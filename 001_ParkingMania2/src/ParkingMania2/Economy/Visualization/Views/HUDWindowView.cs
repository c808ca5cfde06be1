/*
 * Hosts the in-game HUD: sub-views handed in by the presenter are parented under serialized root
 * transforms, and control settings are passed on to the HUD control widget and, for flip, the mini
 * map. Clicks on the settings button and the Android back button go through a gate that holds the
 * SettingsButtonClicked event back while the shared award message widget still has queued messages
 * or a visible visualizer. Application pause and focus changes raise that event directly, without
 * the gate. Listeners and the settings button subscription are added in OnEnable and removed in
 * OnDisable, so they live only while the view is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Scripts.UGUI.Managers;
using ParkingMania2.Settings;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using ParkingMania2.UGUI.Widgets.Control;
using UniRx;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace ParkingMania2.Economy.Visualization.Views
{
    public class HUDWindowView : AbstractWindowView, IHUDWindowView 
    {
        #region Events

        public event Action SettingsButtonClicked;
        public event Action EmptySpaceButtonClicked;

        #endregion

        #region Fields

        [SerializeField] private Transform _playerExperienceBarViewRoot;
        [SerializeField] private Transform _playerMoneyBarViewRoot;
        [SerializeField] private Transform _playerJobMoneyBarViewRoot;
        [SerializeField] private Transform _playerCrystalBarViewRoot;
        [SerializeField] private Transform _vehicleSaleInfoViewRoot;
        [SerializeField] private Transform _cityGameViewRoot;
        [SerializeField] private Transform _cityMissionInfoAwardViewRoot;
        [SerializeField] private MiniMapWidget _miniMap;
        [SerializeField] private SimpleButton _settingsButton;
        [SerializeField] private Button _emptySpaceButton;
        [SerializeField] private CameraModeWidget _cameraModeWidget;
        [SerializeField] private CameraTypeWidget _cameraTypeWidget;
        [SerializeField] private HUDControlWidget _control;

        /// <summary>
        /// Holds the settings button subscription from OnEnable so OnDisable can dispose it; each
        /// re-enable replaces it with a new one.
        /// </summary>
        private IDisposable _settingsButtonClick;
        /// <summary>
        /// Updated every LateUpdate from CanPushSettingsEvent.
        /// </summary>
        private ReactiveProperty<bool> _canPushSettingsEvent = new ReactiveProperty<bool>();

        #endregion

        #region Properties

        public IViewButton SettingsButton
        {
            get { return _settingsButton; }
        }

        public HUDControlWidget Control
        {
            get { return _control; }
        }

        #endregion

        #region Methods

        protected override IEntityPresenter CreatePresenter()
        {
            return new HUDWindowPresenter(this);
        }

        public override void OnAndroidBackButtonClick()
        {
            // Only reacts while the settings button is active and enabled in the hierarchy, and
            // then takes the same gated path as a real click.
            base.OnAndroidBackButtonClick();

            if (_settingsButton.isActiveAndEnabled == true)
            {
                OnSettingsButtonClicked();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _emptySpaceButton.onClick.AddListener(OnEmptySpaceButtonClick);

            // ObserveOnMainThread makes sure OnSettingsButtonClicked, and any deferral it starts,
            // runs on Unity's main thread.
            _settingsButtonClick = _settingsButton.Button.OnClickAsObservable().ObserveOnMainThread().Subscribe(u => OnSettingsButtonClicked());
        }

        protected override void OnDisable()
        {
            _emptySpaceButton.onClick.RemoveListener(OnEmptySpaceButtonClick);

            // Guards against OnDisable running when no subscription was created; after Dispose the
            // field still holds the old subscription.
            if (_settingsButtonClick != null)
            {
                _settingsButtonClick.Dispose();
            }

            base.OnDisable();
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();

            _canPushSettingsEvent.Value = CanPushSettingsEvent();
        }

        protected void OnApplicationPause(bool pauseStatus)
        {
            // Pausing or resuming raises the settings event at once, without checking whether
            // award messages are still showing.
            DoSettingsButtonClicked();
        }

        protected void OnApplicationFocus(bool pauseStatus)
        {
            DoSettingsButtonClicked();
        }

        /// <summary>
        /// Flip is the one setting applied to two widgets, so the control layout and the mini map
        /// stay mirrored the same way.
        /// </summary>
        public void SetFlipControlEnabled(bool flipControlEnabled)
        {
            _control.SetFlipControlEnabled(flipControlEnabled);
            _miniMap.SetFlipControlEnabled(flipControlEnabled);
        }

        public void SetAccelerometrEnabled(bool accelerometrEnabled)
        {
            _control.SetAccelerometerEnabled(accelerometrEnabled);
        }

        public void SetAccelerometerSensitivity(float accelerometerSensitivity)
        {
            _control.SetAccelerometerSensitivity(accelerometerSensitivity);
        }

        public void SetWheelRotateMaxAngle(int wheelRotateMaxAngle)
        {
            _control.SetWheelRotateMaxAngle(wheelRotateMaxAngle);
        }

        public void SetWheelControlType(EnumControlTypeControlWheel wheelControlType)
        {
            _control.SetWheelControl(wheelControlType);
        }

        public void SetThrottleControlType(EnumControlTypeControlThrottle throttleControlType)
        {
            _control.SetThrottleControl(throttleControlType);
        }

        public void SetPlayerExperienceBarView(IPlayerHudExperienceBarView view)
        {
            _playerExperienceBarViewRoot.AddChild(view.ToAbstractView().transform);
        }

        public void SetPlayerMoneyBarView(IPlayerHudMoneyBarView view)
        {
            _playerMoneyBarViewRoot.AddChild(view.ToAbstractView().transform);
        }

		public void SetPlayerCrystalBarView(IPlayerHudCrystalBarView view)
		{
			_playerCrystalBarViewRoot.AddChild(view.ToAbstractView().transform);
		}

        public void SetVehicleObjectGameView(Garage.IVehicleObjectGameView view)
        {
            // Unlike the other setters, this attaches the view to the window's own transform
            // instead of a dedicated root.
            transform.AddChild(view.ToAbstractView().transform);
        }

        public void SetVehicleSaleInfoHudView(ParkingMania2.MissionLogic.Campaign.View.IVehicleSaleInfoHudView view)
        {
            _vehicleSaleInfoViewRoot.AddChild(view.ToAbstractView().transform);
        }
        
        public void SetControlsEnable(bool enable)
        {
            if (enable == true)
            {
               // The flag combination targets only the wheel and accelerator parts; any other part
               // of the control widget keeps its current state.
               _control.EnableControlPart(HUDControlWidget.ControlState.Wheel | HUDControlWidget.ControlState.Accel);
            }
            else
            {
                _control.DisableControlPart(HUDControlWidget.ControlState.Wheel | HUDControlWidget.ControlState.Accel);
            }
        }

        public void SetControlsVisible(bool visible)
        {
            _control.SetVisibleControlPart(HUDControlWidget.ControlState.Wheel | HUDControlWidget.ControlState.Accel, visible);
        }

        public void SetCityGameView(ICityGameView view)
        {
            _cityGameViewRoot.AddChild(view.ToAbstractView().transform);
        }

        public void SetCityMissionInfoView(ICityMissionInfoView view)
        {
            _cityMissionInfoAwardViewRoot.AddChild(view.ToAbstractView().transform);
        }

        /// <summary>
        /// Each view is queued on the shared award message widget instead of being parented here;
        /// while any of them is queued or visible, CanPushSettingsEvent returns false and settings
        /// clicks are deferred.
        /// </summary>
        public void SetAwardViews(IEnumerable<Awards.IAbstractAwardVisualizerView> views)
        {
            foreach (var view in views)
            {                
                UGUIRoot.Instance.MessageManager.AwardMessageWidget.AddMessage(view);                
            }
        }

        public IEnumerable<ITooltipTutorialTarget> GetWheelControlTooltipTutorialTargets()
        {
            return Control.WheelControl.GetTooltipTutorialTargets();
        }

        public IEnumerable<ITooltipTutorialTarget> GetThrottleControlTooltipTutorialTargets()
        {
            return Control.ThrottleControl.GetTooltipTutorialTargets();
        }

        public ITooltipTutorialTarget GetMiniMapTooltipTutorialTarget()
        {
            return _miniMap.GetTooltipTutorialTarget();
        }

        /// <summary>
        /// Reads global UI state through UGUIRoot.Instance, so it depends on that singleton and its
        /// MessageManager being set up. It returns true only when the award widget has no pending
        /// message and no visible visualizer.
        /// </summary>
        private bool CanPushSettingsEvent()
        {
            var messageManager = UGUIRoot.Instance.MessageManager;
            var awardMessageWidget = messageManager.AwardMessageWidget;

            if (awardMessageWidget.HasMessage() == true || awardMessageWidget.HasVisibleVisualizer() == true)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Virtual so subclasses can change how the settings click is raised; it does nothing if no
        /// handler is attached.
        /// </summary>
        protected virtual void DoSettingsButtonClicked()
        {
            if (SettingsButtonClicked != null)
            {
                SettingsButtonClicked();
            }
        }

        private void OnSettingsButtonClicked()
        {
            if (CanPushSettingsEvent() == true)
            {
                DoSettingsButtonClicked();
            }
            else
            {
                // Checks the gate every frame. TakeWhile completes on the first frame the gate
                // passes, and Last then passes on the final blocked frame, so the event is raised
                // once. This subscription is not stored, so OnDisable does not cancel it.
                Observable.EveryUpdate()
                    .TakeWhile(u => CanPushSettingsEvent() == false)
                    .Last()
                    .ObserveOnMainThread()
                    .Subscribe(y => DoSettingsButtonClicked());
            }
        }

        private void OnEmptySpaceButtonClick()
        {
            if(EmptySpaceButtonClicked != null)
            {
                EmptySpaceButtonClicked();
            }
        }

        #endregion
    }
}
