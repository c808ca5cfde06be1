using System;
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
	/// Offer of a lacking repair card: the card, a description keyed by the card type, the shop and
	/// earn buttons, and an ad button for a free card.
	/// </summary>
	public class RepairOfferBuyCardsDialogView : AbstractConfirmDialogView, IRepairOfferBuyCardsDialogView {
		#region Fields

		[SerializeField]
		private LocalizedText _descriptionText;

		[SerializeField]
		private Transform _cardViewRoot;

		[SerializeField]
		private SimpleButton _goToShopButton;

		[SerializeField]
		private SimpleButton _earnButton;

		[SerializeField]
		private SimpleButton _advertisementsButton;

		#endregion

		public event Action AdvertisementsButtonClicked;

		public IViewButton GoToShopButton {
			get { return _goToShopButton; }
		}

		public IViewButton EarnButton {
			get { return _earnButton; }
		}

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new RepairOfferBuyCardsDialogPresenter(this);
		}

		protected override void OnEnable() {
			base.OnEnable();
			_advertisementsButton.ButtonClicked += OnAdvertisementsButtonClicked;
		}

		protected override void OnDisable() {
			_advertisementsButton.ButtonClicked -= OnAdvertisementsButtonClicked;
			base.OnDisable();
		}

		#endregion

		#region IRepairOfferBuyCardsDialogView implementation

		public void SetCanBuy(ICommandData commandData) {
			_confirmButton.IsPrepare = commandData.IsOk();
			_confirmButton.IsValid = commandData.IsOk();
		}

		public void SetCardType(CardType cardType) {
			_descriptionText.SourceString = DialogsKeyBuilder.BuildOfferBuyCardsDescriptionKey(cardType);
		}

		public void SetCardView(IAbstractCardView view) {
			_cardViewRoot.AddChild(view.ToAbstractView().transform, false);
		}

		public void SetAdvertisementsButtonActive(bool active) {
			_advertisementsButton.gameObject.SetActive(active);
		}

		/// <summary>
		/// The ad button is ready only when the command is ok; its label is keyed by the status.
		/// </summary>
		public void SetCanShowAdvertisement(ICommandData commandData) {
			_advertisementsButton.IsPrepare = commandData.IsOk();
			_advertisementsButton.IsValid = commandData.IsOk();
			_advertisementsButton.LocalizedText.SourceString = DialogsKeyBuilder.BuildConfirmRepairWatchAdButtonKey(commandData);
		}

		#endregion

		private void OnAdvertisementsButtonClicked() {
			AdvertisementsButtonClicked?.Invoke();
		}
	}
}
