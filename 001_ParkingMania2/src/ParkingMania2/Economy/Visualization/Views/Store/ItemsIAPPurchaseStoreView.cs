/*
 * Store entry for an in-app purchase of items. The presenter passes a purchase id, from which the
 * icon sprite and the title's localization key are derived. It then pushes the price text and the
 * incoming crystal count. Purchase clicks and the required-item widget are handled by the base
 * class.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Store;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Store
{
    public class ItemsIAPPurchaseStoreView : AbstractGamePurchaseStoreView, IItemsIAPPurchaseStoreView
    {
        #region IItemsIAPPurchaseStoreView

        [SerializeField]
        protected LocalizedText _titleLabel;

        [SerializeField]
        protected TextMeshProUGUI _priceLabel;

        [SerializeField]
        protected Image _iconImage;

        [SerializeField]
        protected TextMeshProUGUI _crystalQuantityLabel;

        #endregion

        #region AbstractGamePurchaseStoreView

        protected override IEntityPresenter CreatePresenter()
        {
            return new ItemsIAPPurchaseStorePresenter(this);
        }

        /// <summary>
        /// The base call is kept so shared behaviour still runs; the sprite comes from the global
        /// sprite manager, and the title receives a localization key built from the same id rather
        /// than final text.
        /// </summary>
        public override void SetGamePurchaseId(string gamePurchaseId)
        {
            base.SetGamePurchaseId(gamePurchaseId);

            _iconImage.sprite = UGUIRoot.Instance.SpriteManager.GetGamePurchaseStoreIcon(gamePurchaseId).Sprite;
            _titleLabel.SourceString = StoreKeyBuilder.BuildGamePurchaseTitleKey(gamePurchaseId);
        }

        public override void SetIncomingItemCount(long count)
        {
            base.SetIncomingItemCount(count);

            // Uses long.ToString() with no format, so 1500 is shown as 1500 without grouping
            // separators.
            _crystalQuantityLabel.text = count.ToString();
        }

        #endregion

        public void SetTitle(string title)
        {

        }

        public void SetDescription(string description)
        {

        }

        public void SetPrice(string price)
        {
            // The price arrives already formatted as a string and is shown exactly as received.
            _priceLabel.text = price;
        }
    }
}
