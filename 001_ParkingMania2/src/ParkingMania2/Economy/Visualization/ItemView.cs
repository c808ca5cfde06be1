/*
 * Base view for a single item. SetItemType looks up the icon sprite through UGUIRoot's
 * SpriteManager, and SetCapacity writes the number as text. Clicks on the button reach Clicked
 * only while the view is enabled.
 */
using System;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.UGUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization
{
    /// <summary>
    /// View of an item: its icon and capacity; a click on its button raises Clicked. Without a
    /// capacity label the capacity is not shown.
    /// </summary>
    public abstract class ItemView : AbstractView, IItemView
    {
        [SerializeField]
        protected Image _iconImage;

        [SerializeField]
        protected TextMeshProUGUI _capacityLabel;

        [SerializeField]
        protected Button _button;

        public event Action Clicked;

        /// <summary>
        /// Unlike the capacity label, _iconImage is not null-checked, so every item view needs an
        /// icon image assigned.
        /// </summary>
        public virtual void SetItemType(ItemType itemType)
        {
            _iconImage.sprite = UGUIRoot.Instance.SpriteManager.GetItemIconSprite(itemType).Sprite;
        }

        public virtual void SetCapacity(ulong capacity)
        {
            if (_capacityLabel != null)
            {
                _capacityLabel.text = capacity.ToString();
            }
        }

        /// <summary>
        /// The listener is added on enable and removed on disable, so a view enabled several times
        /// still holds only one listener.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _button.onClick.AddListener(OnButtonClicked);
        }

        protected override void OnDisable()
        {
            _button.onClick.RemoveListener(OnButtonClicked);
            base.OnDisable();
        }

        private void OnButtonClicked()
        {
            // The delegate is copied before the null check, so a handler removed in between cannot
            // cause a call on null.
            var handler = Clicked;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
