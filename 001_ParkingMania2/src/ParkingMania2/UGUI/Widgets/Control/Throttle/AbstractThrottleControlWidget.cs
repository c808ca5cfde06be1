/*
 * Base for throttle widgets: holds throttle, auto-brake and handbrake values behind protected
 * setters that raise the matching event only when the value really changes. Enabling or disabling
 * the component resets the values and toggles Interactable and BlocksRaycasts, so a disabled
 * widget reports zero throttle and a released handbrake. Each frame Update copies the Left Control
 * key into the handbrake. The arrow-key and mouse hooks are defined here but not called by this
 * class.
 */
using System;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets.Control.Throttle
{
    public abstract class AbstractThrottleControlWidget : AbstractControlWidget
    {
        public event Action<float> ThrottleValueChanged;
        public event Action<bool> AutoBreaksValueChanged;
        public event Action<bool> HandbrakeValueChanged;
        /// <summary>
        /// Protected, so subclasses can write the field directly and bypass the clamp and the
        /// change event.
        /// </summary>
        protected float _throttleValue;
        private bool _autoBreaksValue;
        private bool _handbrakeValue;

        public virtual float ThrottleValue
        {
            get
            {
                return _throttleValue;
            }

            protected set
            {
                // Clamps to [-1, 1], so for example 1.4 is stored as 1. Single.Epsilon is the
                // smallest positive float, so any real difference fires the event and only an
                // identical value is ignored.
                value = Mathf.Clamp(value, -1, 1);
                if (Math.Abs(_throttleValue - value) > Single.Epsilon)
                {
                    _throttleValue = value;
                    DoThrottleValueChanged(_throttleValue);
                }
            }
        }

        public bool AutoBreaksValue
        {
            get
            {
                return _autoBreaksValue;
            }

            protected set
            {
                if (_autoBreaksValue != value)
                {
                    _autoBreaksValue = value;
                    DoAutoBreaksValueChanged(_autoBreaksValue);
                }
            }
        }

        public bool HandbrakeValue
        {
            get
            {
                return _handbrakeValue;
            }

            protected set
            {
                if (_handbrakeValue != value)
                {
                    _handbrakeValue = value;
                    DoHandbrakeValueChanged(_handbrakeValue);
                }
            }
        }

        /// <summary>
        /// Resets after base.OnEnable. Any non-zero leftover values raise change events toward
        /// zero.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            ResetValues();
            Interactable = true;
            BlocksRaycasts = true;
        }

        protected override void OnDisable()
        {
            // Resets before base.OnDisable, so the zero throttle and released handbrake are
            // reported while the widget is still set up.
            ResetValues();
            Interactable = false;
            BlocksRaycasts = false;
            base.OnDisable();
        }

        protected virtual void Update()
        {
            // Runs every frame while enabled. Holding Left Control sets the handbrake to true, and
            // releasing it sets it back to false.
            EditorHandbrakeInput(IsEditorHandbrakeInput());
        }

        protected virtual bool IsEditorInputEnabled()
        {
            // True only while the left mouse button is not held.
            return !Input.GetMouseButton(0);
        }

        protected virtual bool IsEditorForwardInput()
        {
            return Input.GetKey(KeyCode.UpArrow);
        }

        protected virtual bool IsEditorBackwardInput()
        {
            return Input.GetKey(KeyCode.DownArrow);
        }

        protected virtual void EditorForwardInput()
        {
            ThrottleValue = 1;
        }

        protected virtual void EditorBackwardInput()
        {
            ThrottleValue = -1;
        }

        protected virtual void EditorEmptyInput()
        {
            ThrottleValue = 0;
        }

        protected virtual bool IsEditorHandbrakeInput()
        {
            return Input.GetKey(KeyCode.LeftControl);
        }

        protected virtual void EditorHandbrakeInput(bool pressed)
        {
            HandbrakeValue = pressed;
        }

        /// <summary>
        /// AutoBreaksValue is not reset here.
        /// </summary>
        protected virtual void ResetValues()
        {
            ThrottleValue = 0;
            HandbrakeValue = false;
        }

        protected void DoThrottleValueChanged(float value)
        {
            if (ThrottleValueChanged != null)
                ThrottleValueChanged(value);
        }

        protected void DoAutoBreaksValueChanged(bool value)
        {
            if (AutoBreaksValueChanged != null)
                AutoBreaksValueChanged(value);
        }

        protected void DoHandbrakeValueChanged(bool value)
        {
            if (HandbrakeValueChanged != null)
                HandbrakeValueChanged(value);
        }
    }
}
