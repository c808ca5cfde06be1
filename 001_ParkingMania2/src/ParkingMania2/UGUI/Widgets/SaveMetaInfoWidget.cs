/*
 * Fills a panel with one save's metadata and totals from a PlayerMetaInfo, and reports clicks on
 * its own button through the Clicked event. SetContent writes every label and condition widget at
 * once; a null argument leaves the previous contents in place. The click forwarding is wired in
 * OnEnable and removed in OnDisable, so Clicked is raised only while the widget is enabled.
 */
using System;
using System.Globalization;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.UGUI.Extension;
using TMPro;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    public class SaveMetaInfoWidget : BaseWidget
    {
        [SerializeField] private LocalizedText _titleTextLabel;
        [SerializeField] private TextMeshProUGUI _saveVersionValueText;
        [SerializeField] private TextMeshProUGUI _deviceIdValueText;
        [SerializeField] private TextMeshProUGUI _deviceNameValueText;
        [SerializeField] private TextMeshProUGUI _userNameValueText;
        [SerializeField] private TextMeshProUGUI _deviceModelValueText;
        [SerializeField] private TextMeshProUGUI _deviceTypeValueText;
        [SerializeField] private TextMeshProUGUI _saveTimeValueText;
        [SerializeField] private RequiredConditionWidget _moneyConditionWidget;
        [SerializeField] private RequiredConditionWidget _crystalConditionWidget;
        [SerializeField] private RequiredConditionWidget _totalMoneySpentConditionWidget;
        [SerializeField] private RequiredConditionWidget _totalCrystalsSpentConditionWidget;
        [SerializeField] private RequiredConditionWidget _totalCardsSpentConditionWidget;
        [SerializeField] private TextMeshProUGUI _totalGameTime;
        [SerializeField] private SimpleButton _selfButton;
        
        public event EventHandler<EventArgs> Clicked;
        
        /// <summary>
        /// These keys are the ItemType member names passed to the condition widgets.
        /// </summary>
        protected string MoneyItemKey => ItemType.Money.ToString();
        protected string CrystalItemKey => ItemType.Crystal.ToString();
        protected string CardItemKey => ItemType.Cards.ToString();
        

        protected override void OnEnable()
        {
            base.OnEnable();
            
            _selfButton.ButtonClicked += OnClick;
        }

        protected override void OnDisable()
        {
            _selfButton.ButtonClicked -= OnClick;
            
            base.OnDisable();
        }

        public void SetContent(PlayerMetaInfo saveInfo)
        {
            if (saveInfo != null)
            {
                // The localization key embeds MetaInfoType between fixed text and a closing "&",
                // so each meta info type needs its own title entry.
                _titleTextLabel.SourceString = "&prefabs.dialogs.compareSaveDialog.saveMetaInfoWidget.title." +
                                               saveInfo.MetaInfoType + "&";
                
                _saveVersionValueText.text = saveInfo.SaveVersion.ToString();
                _deviceIdValueText.text = saveInfo.DeviceId;
                _deviceNameValueText.text = saveInfo.DeviceName;
                _userNameValueText.text = saveInfo.SocialLocalUserName;
                _deviceModelValueText.text = saveInfo.DeviceModel;
                _deviceTypeValueText.text = saveInfo.DeviceType;
                // Invariant culture keeps the time format independent of the device locale.
                _saveTimeValueText.text = saveInfo.SaveTime.ToString(CultureInfo.InvariantCulture);
                _moneyConditionWidget.SetContent(MoneyItemKey, saveInfo.Money, true);
                _crystalConditionWidget.SetContent(CrystalItemKey, saveInfo.Crystal, true);
                // This shows amount spent plus current balance: 500 spent and 200 held displays
                // 700.
                _totalMoneySpentConditionWidget.SetContent(MoneyItemKey,
                    saveInfo.TotalMoneySpent + saveInfo.Money, true);
                _totalCrystalsSpentConditionWidget.SetContent(CrystalItemKey,
                    saveInfo.TotalCrystalsSpent + saveInfo.Crystal, true);
                // Unlike the money and crystal widgets, this shows saveInfo.Cards without adding a
                // spent total.
                _totalCardsSpentConditionWidget.SetContent(CardItemKey, saveInfo.Cards, true);
                // TotalGameTime is in seconds; 90061 s formats as "1d 01h 01m 01s".
                var timeSpan = TimeSpan.FromSeconds(saveInfo.TotalGameTime);
                // TotalDays is truncated to whole days, and the remaining hours, minutes and
                // seconds are zero-padded to two digits.
                _totalGameTime.text = $"{(int) timeSpan.TotalDays}d {timeSpan.Hours:00}h {timeSpan.Minutes:00}m " +
                                      $"{timeSpan.Seconds:00}s";
            }
        }
        
        protected void OnClick()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
