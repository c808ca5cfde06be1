/*
 * Shared base for purchase confirmation dialogs. It shows or hides the required-item widget
 * according to a command's status, and it fills the description's #NUM1# parameter with the
 * incoming item count. Subclasses supply the presenter, add their own widgets and override the
 * virtual setters, calling the base versions first.
 */
using ParkingMania2.Engine;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	public abstract class AbstractConfirmPurchaseDialogView : AbstractConfirmDialogView, IAbstractConfirmPurchaseDialogView {
		#region Fields

		[SerializeField]
		protected LocalizedText _descriptionText;

		[SerializeField]
		protected RequiredConditionWidget _requiredItemConditionWidget;

		#endregion

		#region IAbstractConfirmPurchaseDialogView implementation

		public virtual void SetGamePurchaseId(string gamePurchaseId) {

		}

		/// <summary>
		/// RequiredOk and NotEnoughItems are read as ItemQuantityCommandData, and the widget gets
		/// the item type name, the total and whether Delta is zero; for example, Total 500 with
		/// Delta 0 passes true. Any other status hides the widget.
		/// </summary>
		public virtual void SetCanPurchase(ICommandData commandData) {
			switch (commandData.CommandStatus) {
				case CommandStatus.RequiredOk:
				case CommandStatus.NotEnoughItems: {
					var currencyTotalValue = commandData as ItemQuantityCommandData;
					_requiredItemConditionWidget.gameObject.SetActive(true);
					_requiredItemConditionWidget.SetContent(currencyTotalValue.ItemType.ToString(),
						currencyTotalValue.Total, currencyTotalValue.Delta == 0);
					break;
				}
				default:
					_requiredItemConditionWidget.gameObject.SetActive(false);
					break;
			}
		}

		public virtual void SetIncomingItemCount(long count) {
			_descriptionText.AddParameter("#NUM1#", count);
			_descriptionText.Localize();
		}

		#endregion
	}
}
