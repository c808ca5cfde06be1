/*
 * Dialog for buying a card. It creates a CardPurchaseDialogPresenter bound to itself, and when the
 * presenter hands over a card view it parents that view's transform under the serialized card root
 * so the card shows inside the dialog.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.UGUI.Extension;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	public class CardPurchaseDialogView : AbstractConfirmPurchaseDialogView, ICardPurchaseDialogView {
		#region Fields

		[SerializeField]
		private Transform _cardViewRoot;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new CardPurchaseDialogPresenter(this);
		}

		#endregion

		#region ICardPurchaseDialogView implementation

		public void SetCardView(IAbstractCardView view) {
			_cardViewRoot.AddChild(view.ToAbstractView().transform, false);
		}

		#endregion
	}
}
