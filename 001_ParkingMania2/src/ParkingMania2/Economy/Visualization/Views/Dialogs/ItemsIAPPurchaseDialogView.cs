/*
 * IAP purchase dialog for items. It shows the store icon for a game purchase id and the price
 * string, and it switches an animator-driven visual state. State changes are expressed as animator
 * triggers named after IAPPurchaseDialogViewState members.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.Engine;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	[RequireComponent(typeof(AnimatorDialogWindow))]
	public class ItemsIAPPurchaseDialogView : AbstractConfirmPurchaseDialogView, IItemsIapPurchaseDialogView {
		#region Fields

		[SerializeField]
		private Image _iconImage;

		// General UI
		[SerializeField]
		private TextMeshProUGUI _priceLabel;

		// State fields
		private IAPPurchaseDialogViewState _state;

		#endregion

		#region AbstractConfirmPurchaseDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new ItemsIapPurchaseDialogPresenter(this);
		}

		public override void SetGamePurchaseId(string gamePurchaseId) {
			base.SetGamePurchaseId(gamePurchaseId);

			_iconImage.sprite = UGUIRoot.Instance.SpriteManager.GetGamePurchaseStoreIcon(gamePurchaseId).Sprite;
		}

		#endregion

		#region IIapPurchaseDialogView implementation

		public void SetTitle(string title) {
		}

		public void SetDescription(string description) {
		}

		public void SetPrice(string price) {
			_priceLabel.text = price;
		}

		public void SetViewState(IAPPurchaseDialogViewState state) {
			// If DialogWindow is not an AnimatorDialogWindow, nothing changes, not even the stored
			// state. Otherwise the trigger for the previous state is reset before the new one is
			// set, so only one state trigger stays pending. The first call resets the trigger for
			// the enum's default value.
			var animatorDialogWindow = DialogWindow as AnimatorDialogWindow;

			if (animatorDialogWindow != null) {
				animatorDialogWindow.AnimatorStateSaver.ResetTrigger(_state.ToString());
				_state = state;
				animatorDialogWindow.AnimatorStateSaver.SetTrigger(_state.ToString());
			}
		}

		#endregion
	}
}
