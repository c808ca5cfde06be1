using System;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// Base of the offers to pay lacking money with crystals: the crystals needed, the confirm
	/// button's state and an earn button. Subclasses title the dialog from the buy command data.
	/// </summary>
	public abstract class AbstractOfferConvertCrystalsDialogView : AbstractConfirmDialogView, IAbstractOfferConvertCrystalsDialogView {
		#region Fields

		[SerializeField]
		protected LocalizedText _titleText;

		[SerializeField]
		protected RequiredConditionWidget _requiredItemConditionWidget;

		[SerializeField]
		private SimpleButton _earnButton;

		#endregion

		public event Action EarnButtonClicked;

		protected override void OnEnable() {
			base.OnEnable();
			_earnButton.ButtonClicked += OnEarnButtonClicked;
		}

		protected override void OnDisable() {
			_earnButton.ButtonClicked -= OnEarnButtonClicked;
			base.OnDisable();
		}

		#region IAbstractOfferConvertCrystalsDialogView implementation

		/// <summary>
		/// The crystals the conversion costs are shown when the data carries them. Confirm stays
		/// pressable when crystals are lacking, as that click offers to buy them.
		/// </summary>
		public virtual void SetCanConvert(ICommandData commandData) {
			var itemQuantityCommandData = commandData as ItemQuantityCommandData;
			_requiredItemConditionWidget.gameObject.SetActive(itemQuantityCommandData != null);
			if (itemQuantityCommandData != null) {
				_requiredItemConditionWidget.SetContent(itemQuantityCommandData.ItemType.ToString(),
					itemQuantityCommandData.Total, itemQuantityCommandData.Delta == 0);
			}

			_confirmButton.IsValid = commandData.IsOk() || commandData.CommandStatus == CommandStatus.NotEnoughItems;
			_confirmButton.IsPrepare = commandData.IsOk();
		}

		public abstract void SetCanBuy(ICommandData commandData);

		#endregion

		private void OnEarnButtonClicked() {
			EarnButtonClicked?.Invoke();
		}
	}
}
