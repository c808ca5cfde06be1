using System.Linq;
using ParkingMania2.UGUI.Settings;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// One requirement: the icon and value for a key (an item type name), drawn with the
    /// positive sprite and colour when satisfied and the negative ones otherwise, as the required
    /// item settings give them for that key.
    /// </summary>
    public class RequiredConditionWidget : BaseWidget
    {
        [SerializeField]
        private RequiredItemSettings _settings;
        [SerializeField]
        private Image _iconImage;
        [SerializeField]
        protected TextMeshProUGUI _valueLabel;

        public void SetContent(string key, long value, bool satisfied)
        {
            _valueLabel.text = value.ToString();
            ApplySettings(key, satisfied);
        }

        protected void ApplySettings(string key, bool satisfied)
        {
            // A key without settings keeps the current icon and colour.
            var settings = _settings != null && _settings.MissionRequiredItemSettingsList != null
                ? _settings.MissionRequiredItemSettingsList.FirstOrDefault(s => s.Key == key)
                : null;
            if (settings == null)
                return;

            _iconImage.sprite = satisfied ? settings.PositiveSprite : settings.NegativeSprite;
            _valueLabel.color = satisfied ? settings.PositiveTextColor : settings.NegativeTextColor;
        }
    }
}
