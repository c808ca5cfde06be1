/*
 * A settings slider handle that keeps the left and right arrow indicators in step with the slider
 * value and passes its own drag events on to the slider. While a drag is under way it sets an
 * animator bool on the attached Selectable, but only when that Selectable uses animation
 * transitions.
 */
namespace ParkingMania2.UGUI.Widgets
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    using ParkingMania2.LocalizationSystem.Components;


    [RequireComponent(typeof(Selectable))]
    public class SettingsSliderButtonWidget :
            BaseWidget,
            IBeginDragHandler,
            IEndDragHandler,
            IDragHandler
    {
        #region Non-public variables
        [SerializeField]
        private Slider _slider;
        [SerializeField]
        private string _draggingParameterName;
        [SerializeField]
        private Transform _leftArrowRoot;
        [SerializeField]
        private Transform _rightArrowRoot;
        [SerializeField]
        private LocalizedText _valueText;
        [SerializeField]
        private LocalizedText _valueTooltipText;
        /// <summary>
        /// Filled on the first read of Button from the required Selectable component.
        /// </summary>
        private Selectable _button;
        #endregion

        #region Properties
        public Selectable Button
        {
            get
            {
                if (this._button == null)
                    this._button = this.GetComponent<Selectable>();
                return this._button;
            }
        }
        public LocalizedText ValueText
        {
            get
            {
                return this._valueText;
            }
        }
        public LocalizedText ValueTooltipText
        {
            get
            {
                return this._valueTooltipText;
            }
        }
        #endregion

        #region Non-public methods

        #region MonoBehaviour
        protected override void OnEnable()
        {
            base.OnEnable();
            this._slider.onValueChanged.AddListener(this.OnSliderValueChanged);
            // Runs the handler once at enable, so the arrows match a value that was set while the
            // widget was inactive.
            this.OnSliderValueChanged(this._slider.value);
        }
        protected override void OnDisable()
        {
            this._slider.onValueChanged.RemoveListener(this.OnSliderValueChanged);
            base.OnDisable();
        }
        #endregion

        #region Handlers
        private void OnSliderValueChanged(float value)
        {
            // Each arrow hides at its end of the range. At minValue only the right arrow shows, at
            // maxValue only the left, and in between both show.
            this._leftArrowRoot.gameObject.SetActive(value > this._slider.minValue);
            this._rightArrowRoot.gameObject.SetActive(value < this._slider.maxValue);
        }
        #endregion

        #region Pointer drag
        public void OnBeginDrag(PointerEventData eventData)
        {
            // The bool is written only when the Selectable has an animator and uses the Animation
            // transition; otherwise begin and end drag do nothing.
            if (this.Button.animator != null && this.Button.transition == Selectable.Transition.Animation)
            {
                this.Button.animator.SetBool(this._draggingParameterName, value: true);
            }
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            if (this.Button.animator != null && this.Button.transition == Selectable.Transition.Animation)
            {
                this.Button.animator.SetBool(this._draggingParameterName, value: false);
            }
        }
        public void OnDrag(PointerEventData eventData)
        {
            // Passes the drag to the slider, so dragging this handle moves the slider value.
            this._slider.OnDrag(eventData);
        }
        #endregion

        #endregion
    }
}
