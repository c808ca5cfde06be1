/*
 * Dialog for buying money. It creates its own MoneyPurchaseDialogPresenter and, once the game
 * purchase id is set, shows the matching store icon from the sprite manager. The description count
 * and the required-item widget come from the base confirm purchase dialog.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;

using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	public class MoneyPurchaseDialogView : AbstractConfirmPurchaseDialogView, IMoneyPurchaseDialogView {
		#region Fields

		[SerializeField]
		private Image _iconImage;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new MoneyPurchaseDialogPresenter(this);
		}

		#endregion

		#region AbstractConfirmPurchaseDialogView overrides

		public override void SetGamePurchaseId(string gamePurchaseId) {
			base.SetGamePurchaseId(gamePurchaseId);

			_iconImage.sprite = UGUIRoot.Instance.SpriteManager.GetGamePurchaseStoreIcon(gamePurchaseId).Sprite;
		}

		#endregion
	}
}
