/*
 * Store entry for buying in-game money, driven by a MoneyPurchaseStorePresenter. From the purchase
 * id it sets the icon sprite and the title localization key. It also shows how much money the
 * purchase grants. The base class handles the purchase button and the required-item widget.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Store;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Store
{
    public class MoneyPurchaseStoreView : AbstractGamePurchaseStoreView, IMoneyPurchaseStoreView
    {
        #region IMoneyPurchaseStoreView

        [SerializeField]
        protected LocalizedText _titleLabel;

        [SerializeField]
        protected Image _iconImage;

        [SerializeField]
        protected TextMeshProUGUI _moneyQuantityLabel;

        #endregion

        #region AbstractGamePurchaseStoreView

        protected override IEntityPresenter CreatePresenter()
        {
            return new MoneyPurchaseStorePresenter(this);
        }

        public override void SetGamePurchaseId(string gamePurchaseId)
        {
            base.SetGamePurchaseId(gamePurchaseId);

            // Icon and title both derive from gamePurchaseId, so they always match the same
            // purchase.
            _iconImage.sprite = UGUIRoot.Instance.SpriteManager.GetGamePurchaseStoreIcon(gamePurchaseId).Sprite;
            _titleLabel.SourceString = StoreKeyBuilder.BuildGamePurchaseTitleKey(gamePurchaseId);
        }

        public override void SetIncomingItemCount(long count)
        {
            base.SetIncomingItemCount(count);

            // The granted amount is shown as the plain number text, with no currency or grouping
            // formatting.
            _moneyQuantityLabel.text = count.ToString();
        }

        #endregion
    }
}
