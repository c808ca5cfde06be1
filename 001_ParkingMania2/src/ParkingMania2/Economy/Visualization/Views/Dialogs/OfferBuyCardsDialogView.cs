/*
 * Confirm dialog offering to buy missing cards. Its setters pick the localized description from
 * the card type, place a card view under _cardViewRoot, and turn the confirm button on or off from
 * a command result. The shop and earn buttons are exposed as IViewButton rather than as the
 * concrete SimpleButton fields.
 */
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Extension;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Offer of the cards a vehicle or an upgrade category lacks: a description keyed by the card
	/// type, the shop and earn buttons.
	/// </summary>
	public class OfferBuyCardsDialogView : AbstractConfirmDialogView, IAbstractOfferBuyCardsDialogView {
		#region Fields

		[SerializeField]
		private LocalizedText _descriptionText;

		[SerializeField]
		private Transform _cardViewRoot;

		[SerializeField]
		private SimpleButton _goToShopButton;

		[SerializeField]
		private SimpleButton _earnButton;

		#endregion

		public IViewButton GoToShopButton {
			get { return _goToShopButton; }
		}

		public IViewButton EarnButton {
			get { return _earnButton; }
		}

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new OfferBuyCardsDialogPresenter(this);
		}

		#endregion

		#region IAbstractOfferBuyCardsDialogView implementation

		public void SetCanBuy(ICommandData commandData) {
			// Both flags follow the same check, so an offer that cannot be bought leaves the
			// confirm button neither prepared nor valid.
			_confirmButton.IsPrepare = commandData.IsOk();
			_confirmButton.IsValid = commandData.IsOk();
		}

		public void SetCardType(CardType cardType) {
			_descriptionText.SourceString = DialogsKeyBuilder.BuildOfferBuyCardsDescriptionKey(cardType);
		}

		public void SetCardView(IAbstractCardView view) {
			// Each call adds another child; nothing placed before is removed here.
			_cardViewRoot.AddChild(view.ToAbstractView().transform, false);
		}

		#endregion
	}
}
