/*
 * Dialog view showing one daily award and reporting its apply button's clicks as
 * ApplyButtonClicked. The button is listened to only between OnEnable and OnDisable. The
 * DailyAwardDialogPresenter the view creates fills the item type and quantity.
 */
using System;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Items;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Items
{
    /// <summary>
    /// Daily award: the item's icon, name and quantity, and a button that takes it.
    /// </summary>
    public class DailyAwardDialogView : AbstractDialogView, IDailyAwardDialogView
    {
        [SerializeField]
        private Image _itemIconImage;

        [SerializeField]
        private LocalizedText _itemNameText;

        [SerializeField]
        private TextMeshProUGUI _quantityLabel;

        [SerializeField]
        private SimpleButton _applyButton;

        public event Action ApplyButtonClicked;

        protected override IEntityPresenter CreatePresenter()
        {
            return new DailyAwardDialogPresenter(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Added after the base enable and removed in OnDisable before the base disable, so a
            // handler is never added twice.
            _applyButton.ButtonClicked += OnApplyButtonClicked;
        }

        protected override void OnDisable()
        {
            _applyButton.ButtonClicked -= OnApplyButtonClicked;
            base.OnDisable();
        }

        public void SetItemType(ItemType itemType)
        {
            // The icon comes from the shared sprite manager and the name from a localization key
            // built from the item type, so both follow one ItemType.
            _itemIconImage.sprite = UGUIRoot.Instance.SpriteManager.GetItemIconSprite(itemType).Sprite;
            _itemNameText.SourceString = PlayerKeyBuilder.BuildItemNameKey(itemType);
        }

        public void SetQuantity(long quantity)
        {
            // Written as a plain number without grouping, so 2500 shows as "2500".
            _quantityLabel.text = quantity.ToString();
        }

        private void OnApplyButtonClicked()
        {
            // With no subscriber, the null-conditional call does nothing.
            ApplyButtonClicked?.Invoke();
        }
    }
}
