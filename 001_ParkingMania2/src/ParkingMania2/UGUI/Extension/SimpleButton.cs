using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Extension
{
    /// <summary>
    /// Wraps the UI Button on the same object. A click raises ButtonClicked; a press raises
    /// ButtonDowned, then ButtonPressed every frame while held, then ButtonUped on release.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class SimpleButton : BaseWidget, IViewButton, IPointerDownHandler, IPointerUpHandler
    {
        #region Fields

        [SerializeField]
        private LocalizedText _localizedText;

        private Button _button;
        private bool _isValid = true;
        private bool _isPrepare;
        private bool _isPressed;

        #endregion

        #region Events

        public event Action ButtonClicked;
        public event Action ButtonDowned;
        public event Action ButtonPressed;
        public event Action ButtonUped;

        #endregion

        #region Properties

        public Button Button
        {
            get
            {
                if (_button == null)
                {
                    _button = GetComponent<Button>();
                }
                return _button;
            }
        }

        public LocalizedText LocalizedText { get { return _localizedText; } }

        /// <summary>
        /// Shown through the animator's "IsValid" bool (the greyed look). An invalid button still
        /// clicks, so its presenter can tell the player why the action is not possible.
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                if (AnimatorStateSaver != null)
                {
                    AnimatorStateSaver.SetBool("IsValid", value);
                }
            }
        }

        /// <summary>
        /// Marks the button as ready (the action it starts is available); shown through the
        /// animator's "IsPrepare" bool.
        /// </summary>
        public bool IsPrepare
        {
            get { return _isPrepare; }
            set
            {
                _isPrepare = value;
                if (AnimatorStateSaver != null)
                {
                    AnimatorStateSaver.SetBool("IsPrepare", value);
                }
            }
        }

        #endregion

        #region Lifecycle

        protected override void Awake()
        {
            base.Awake();
            Button.onClick.AddListener(OnButtonClick);
        }

        protected override void OnDestroy()
        {
            Button.onClick.RemoveListener(OnButtonClick);
            base.OnDestroy();
        }

        protected override void OnDisable()
        {
            // A press cannot outlive the disabled button; it ends as a release.
            if (_isPressed)
            {
                _isPressed = false;
                DoButtonUped();
            }
            base.OnDisable();
        }

        private void Update()
        {
            if (_isPressed)
            {
                DoButtonPressed();
            }
        }

        #endregion

        #region IViewButton

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        #endregion

        #region Pointer handlers

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!Button.IsInteractable())
            {
                return;
            }
            _isPressed = true;
            DoButtonDowned();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!_isPressed)
            {
                return;
            }
            _isPressed = false;
            DoButtonUped();
        }

        #endregion

        #region Event raising

        private void OnButtonClick()
        {
            DoButtonClicked();
        }

        protected virtual void DoButtonClicked()
        {
            if (ButtonClicked != null)
            {
                ButtonClicked();
            }
        }

        protected virtual void DoButtonDowned()
        {
            if (ButtonDowned != null)
            {
                ButtonDowned();
            }
        }

        protected virtual void DoButtonPressed()
        {
            if (ButtonPressed != null)
            {
                ButtonPressed();
            }
        }

        protected virtual void DoButtonUped()
        {
            if (ButtonUped != null)
            {
                ButtonUped();
            }
        }

        #endregion
    }
}
