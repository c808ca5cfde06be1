using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Extension
{
    /// <summary>
    /// Drives an Image's fill from a single value; the foreground Image needs a Filled image type
    /// for the value to show.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField]
        protected Image _foreground;

        [SerializeField]
        protected Image _background;

        [SerializeField]
        protected float _value;

        public virtual float Value
        {
            get { return _value; }
            set { _value = value; UpdateForeground(); }
        }

        public Color ForegroundColor { get { return _foreground.color; } set { _foreground.color = value; } }

        void Awake()
        {
            UpdateForeground();
        }

        void OnValidate()
        {
            UpdateForeground();
        }

        protected virtual void UpdateForeground()
        {
            // Image clamps fillAmount to 0..1, so a value of 1.5 shows a full bar while Value
            // still returns 1.5.
            _foreground.fillAmount = _value;
        }
    }
}
