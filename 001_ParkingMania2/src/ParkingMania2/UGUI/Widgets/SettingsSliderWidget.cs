/*
 * Holds a settings slider's parts: the Slider, its handle widget and the min and max labels. Each
 * is assigned in the inspector and exposed read-only, so other code can configure the slider
 * without touching the serialized fields.
 */
namespace ParkingMania2.UGUI.Widgets
{
    using UnityEngine;
    using UnityEngine.UI;

    using ParkingMania2.LocalizationSystem.Components;


    public class SettingsSliderWidget : BaseWidget
    {
        #region Non-public variables
        [SerializeField]
        private Slider _slider;
        [SerializeField]
        private SettingsSliderButtonWidget _handleButton;
        [SerializeField]
        private LocalizedText _minText;
        [SerializeField]
        private LocalizedText _maxText;
        #endregion

        #region Properties
        public Slider Slider
        {
            get
            {
                return this._slider;
            }
        }
        public SettingsSliderButtonWidget HandleButton
        {
            get
            {
                return this._handleButton;
            }
        }
        public LocalizedText MinText
        {
            get
            {
                return this._minText;
            }
        }
        public LocalizedText MaxText
        {
            get
            {
                return this._maxText;
            }
        }
        #endregion
    }
}
