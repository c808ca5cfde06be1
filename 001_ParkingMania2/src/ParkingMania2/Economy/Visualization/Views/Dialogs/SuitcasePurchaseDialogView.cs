/*
 * Suitcase purchase dialog that shows the store icon for the purchase id and overlays the incoming
 * item count on it.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	public class SuitcasePurchaseDialogView : AbstractConfirmPurchaseDialogView, ISuitcasePurchaseDialogView {
		#region Fields

		[SerializeField]
		private TextMeshProUGUI _quantityLabel;

		[SerializeField]
		private Image _iconImage;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new SuitcasePurchaseDialogPresenter(this);
		}

		#endregion

		#region AbstractConfirmPurchaseDialogView overrides

		public override void SetGamePurchaseId(string gamePurchaseId) {
			base.SetGamePurchaseId(gamePurchaseId);

			var sprite = UGUIRoot.Instance.SpriteManager.GetGamePurchaseStoreIcon(gamePurchaseId);

			_iconImage.sprite = sprite.Sprite;
			// The quantity label is attached at the sprite's "QuantityLabel" attach point on the
			// icon image, so its position follows whichever icon was chosen.
			UGUITools.AddAttachPoint(sprite.GetAttachPoint("QuantityLabel"), _iconImage, _quantityLabel.rectTransform);
		}

		public override void SetIncomingItemCount(long count) {
			base.SetIncomingItemCount(count);

			// Besides the base description parameter, the raw count is written to the label on the
			// icon; for example, 3 becomes "3".
			_quantityLabel.text = count.ToString();
		}

		#endregion
	}
}
