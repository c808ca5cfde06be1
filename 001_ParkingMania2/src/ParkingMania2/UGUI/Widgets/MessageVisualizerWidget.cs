using ParkingMania2.LocalizationSystem.Components;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Text message with an optional icon (status kind or speaking character).
    /// </summary>
    public class MessageVisualizerWidget : AnimatorVisualizerWidget
    {
        #region Fields
        [SerializeField]
        private LocalizedText _textLabel;
        [SerializeField]
        private Image _iconImage;
        #endregion

        /// <summary>
        /// The text may be a localization key wrapped in '&amp;' or a ready text.
        /// </summary>
        public void SetText(string text)
        {
            _textLabel.SourceString = text;
        }

        /// <summary>
        /// A null sprite hides the icon.
        /// </summary>
        public void SetIcon(Sprite sprite)
        {
            _iconImage.sprite = sprite;
            _iconImage.gameObject.SetActive(sprite != null);
        }
    }
}
