/*
 * Store entry for buying a suitcase. From the purchase id it picks the icon, sets the title
 * localization key, and moves the quantity label to an attach point defined by that icon. A
 * SuitcasePurchaseStorePresenter drives it, and the base class handles purchase clicks and the
 * required-item widget.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Store;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Store
{
    public class SuitcasePurchaseStoreView : AbstractGamePurchaseStoreView, ISuitcasePurchaseStoreView
    {
        #region ISuitcasePurchaseStoreView

        [SerializeField]
        protected LocalizedText _titleLabel;

        [SerializeField]
        protected TextMeshProUGUI _quantityLabel;

        [SerializeField]
        protected Image _iconImage;

        #endregion

        #region AbstractGamePurchaseStoreView

        protected override IEntityPresenter CreatePresenter()
        {
            return new SuitcasePurchaseStorePresenter(this);
        }

        public override void SetGamePurchaseId(string gamePurchaseId)
        {
            base.SetGamePurchaseId(gamePurchaseId);

            // The icon result is kept in a local because both its sprite and its named attach
            // point are needed.
            var icon = UGUIRoot.Instance.SpriteManager.GetGamePurchaseStoreIcon(gamePurchaseId);
            _iconImage.sprite = icon.Sprite;

            // Runs on every id change, so the quantity label is repositioned relative to
            // _iconImage at the "QuantityLabel" point of whichever icon is current.
            UGUITools.AddAttachPoint(icon.GetAttachPoint("QuantityLabel"), _iconImage, _quantityLabel.rectTransform);

            _titleLabel.SourceString = StoreKeyBuilder.BuildGamePurchaseTitleKey(gamePurchaseId);
        }

        #endregion

        public void SetCardsCount(int cardCount)
        {

        }

        public override void SetIncomingItemCount(long count)
        {
            base.SetIncomingItemCount(count);

            // The count is written as plain long.ToString() text into the label placed on the
            // icon.
            _quantityLabel.text = count.ToString();
        }
    }
}
