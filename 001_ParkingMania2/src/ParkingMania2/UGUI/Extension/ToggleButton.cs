using UnityEngine;
using UnityEngine.UI;

using ParkingMania2.LocalizationSystem.Components;

namespace ParkingMania2.UGUI.Extension
{
    /// <summary>
    /// Keeps the toggle Animator's "IsOn" bool in step with isOn and exposes the toggle's localized
    /// labels.
    /// </summary>
    public class ToggleButton : MonoBehaviour
    {
        [SerializeField]
        private Toggle _toggle;

        [SerializeField]
        private LocalizedText _localizedText;

        [SerializeField]
        private LocalizedText _localizedTextOn;

        [SerializeField]
        private LocalizedText _localizedTextOff;

        public Toggle Toggle {get{return _toggle;}}
        public LocalizedText LocalizedTextTitle {get{return _localizedText;}}
        public LocalizedText LocalizedTextOn {get{return _localizedTextOn;}}
        public LocalizedText LocalizedTextOff {get{return _localizedTextOff;}}

        #region Lifecycle

        private void Awake()
        {
            if(_toggle != null)
            {
                // Subscribed for the object's whole life, not only while enabled, so the handler
                // is removed in OnDestroy.
                _toggle.onValueChanged.AddListener(OnToggleValueChanged);
            }
        }

        private void OnDestroy()
        {
            if(_toggle != null)
            {
                _toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
            }
        }

        private void OnEnable()
        {
            // Sent again on enable, because the toggle can change while inactive and the Animator
            // may not keep parameter values while disabled.
            UpdateAnimator();
        }

        #endregion

        #region handle

        private void UpdateAnimator()
        {
            // Only the Animation transition uses the animator; other transition modes are left to
            // the toggle.
            if(_toggle.transition == Selectable.Transition.Animation && _toggle.animator != null)
            {
                _toggle.animator.SetBool("IsOn", _toggle.isOn);
            }
        }

        private void OnToggleValueChanged(bool value)
        {
            UpdateAnimator();
        }
        
        #endregion
    }
}
