/*
 * Displays a vehicle parameter as a current value plus a delta from the previous value. SetContent
 * stores both numbers and writes both labels. If the widget is active, it then picks an Addition,
 * Subtraction or Equal animation according to the direction of the change. The animator can be
 * paused and resumed through its playback speed.
 */
namespace ParkingMania2.UGUI.Widgets
{
    using TMPro;

    using UnityEngine;

    using ParkingMania2.UGUI.Extension;


    public class VehicleParameterWidget : BaseWidget
    {
        #region Non-public variables
        [SerializeField]
        protected TextMeshProUGUI _currentValueLabel;
        [SerializeField]
        protected TextMeshProUGUI _deltaValueLabel;
        [Header("Settings")]
        [SerializeField]
        protected Color _positiveDeltaColor = Color.green;
        [SerializeField]
        protected Color _negativeDeltaColor = Color.red;
        #endregion

        #region Properties
        /// <summary>
        /// Reads true whenever the animator speed is positive. Assigning a value calls Play or
        /// Pause, which set the speed to 1 or 0.
        /// </summary>
        public virtual bool IsPlaying
        {
            get
            {
                return this.AnimatorStateSaver.Animator.speed > 0f;
            }
            set
            {
                if (value == true)
                {
                    this.Play();
                }
                else
                {
                    this.Pause();
                }
            }
        }
        /// <summary>
        /// A three-section format (positive;negative;zero). Every section is plain "0", so negative
        /// numbers print without a minus sign: -20 shows as "20".
        /// </summary>
        protected virtual string CurrentValueFormat
        {
            get
            {
                return "0;0;0";
            }
        }
        /// <summary>
        /// With this format a change from 120 to 100 shows "20". The sign comes only from the label
        /// colour set in DoSubtraction.
        /// </summary>
        protected virtual string DeltaValueFormat
        {
            get
            {
                return "0;0;0";
            }
        }
        public long OldValue
        {
            get;
            protected set;
        }
        public long NewValue
        {
            get;
            protected set;
        }
        #endregion

        #region Public methods
        public virtual void SetContent(long oldValue, long newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;

            this.SetCurrentValue(this.OldValue, this.NewValue);
            this.SetDeltaValue(this.OldValue, this.NewValue);

            // The labels update even while the widget is inactive, but animator triggers and the
            // delta colour are set only when it is enabled and active in the hierarchy.
            if (this.enabled == true && this.gameObject.activeInHierarchy == true)
            {
                if (this.OldValue < this.NewValue)
                {
                    this.DoAddition(oldValue, this.NewValue);
                }
                else if (this.OldValue > this.NewValue)
                {
                    this.DoSubtraction(this.OldValue, this.NewValue);
                }
                else
                {
                    this.DoEqual(this.OldValue, this.NewValue);
                }
            }
        }
        public virtual void Pause()
        {
            this.AnimatorStateSaver.Animator.speed = 0f;
        }
        public virtual void Play()
        {
            this.AnimatorStateSaver.Animator.speed = 1f;
        }
        #endregion

        #region Non-public methods
        protected virtual void SetCurrentValue(long oldValue, long newValue)
        {
            this._currentValueLabel.text = newValue.ToString(this.CurrentValueFormat);
        }
        protected virtual void SetDeltaValue(long oldValue, long newValue)
        {
            this._deltaValueLabel.text = (newValue - oldValue).ToString(this.DeltaValueFormat);
        }
        protected virtual void DoAddition(long oldValue, long newValue)
        {
            this._deltaValueLabel.color = this._positiveDeltaColor;

            // Each direction clears the opposite trigger, and Show clears Hide, so an unused
            // trigger from an earlier call does not start the wrong animation.
            this.AnimatorStateSaver.ResetTrigger("Subtraction");
            this.AnimatorStateSaver.SetTrigger("Addition");

            this.AnimatorStateSaver.ResetTrigger("Hide");
            this.AnimatorStateSaver.SetTrigger("Show");
        }
        protected virtual void DoSubtraction(long oldValue, long newValue)
        {
            this._deltaValueLabel.color = this._negativeDeltaColor;

            this.AnimatorStateSaver.ResetTrigger("Addition");
            this.AnimatorStateSaver.SetTrigger("Subtraction");

            this.AnimatorStateSaver.ResetTrigger("Hide");
            this.AnimatorStateSaver.SetTrigger("Show");
        }
        protected virtual void DoEqual(long oldValue, long newValue)
        {
            // Only hides the widget; the delta colour is left as the last change set it.
            this.AnimatorStateSaver.ResetTrigger("Show");
            this.AnimatorStateSaver.SetTrigger("Hide");
        }
        #endregion
    }
}
