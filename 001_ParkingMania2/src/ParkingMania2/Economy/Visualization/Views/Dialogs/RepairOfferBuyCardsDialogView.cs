using System;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Extension;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Offer of a lacking repair card: the cards offer with an ad button for a free card.
	/// </summary>
	public class RepairOfferBuyCardsDialogView : OfferBuyCardsDialogView, IRepairOfferBuyCardsDialogView {
		#region Fields

		[SerializeField]
		private SimpleButton _advertisementsButton;

		#endregion

		public event Action AdvertisementsButtonClicked;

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
