using ParkingMania2.Economy.Items;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Award message: the item's icon and the awarded quantity, shown for the given duration.
    /// </summary>
    public class AwardMessageVisualizerWidget : AnimatorVisualizerWidget
    {
        #region Fields
        [SerializeField]
        private Image _itemIconImage;
        [SerializeField]
        private TextMeshProUGUI _quantityLabel;
        #endregion

        public void SetItemType(ItemType itemType)
        {
            _itemIconImage.sprite = UGUIRoot.Instance.SpriteManager.GetItemIconSprite(itemType).Sprite;
        }

        /// <summary>
        /// Shown with a plus sign: 500 reads "+500".
        /// </summary>
        public void SetQuantity(long quantity)
        {
            _quantityLabel.text = "+" + quantity;
        }

        /// <summary>
        /// How long the award stays on screen between showing and hiding.
        /// </summary>
        public void SetDuration(float duration)
        {
            WaitDuration = duration;
        }
    }
}
