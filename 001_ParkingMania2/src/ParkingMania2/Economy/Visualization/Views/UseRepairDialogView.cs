using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.Scripts.Economy.Visualization.Presenters.Missions;
using ParkingMania2.UGUI;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views
{
		/// <summary>
		/// Confirms spending one repair card: the card's icon and description, with the share of
		/// health it restores as #NUM1#.
		/// </summary>
		public class UseRepairDialogView : AbstractConfirmDialogView, IUseRepairDialogView
		{
				#region Fields

				[SerializeField]
				private Image _itemIconImage;

				[SerializeField]
				private LocalizedText _descriptionText;

				#endregion

				protected override IEntityPresenter CreatePresenter()
				{
						return new UseRepairDialogPresenter(this);
				}

				#region IUseRepairDialogView

				public void SetItemType(ItemType itemType)
				{
						_itemIconImage.sprite = UGUIRoot.Instance.SpriteManager.GetItemIconSprite(itemType).Sprite;
						_descriptionText.SourceString = DialogsKeyBuilder.BuildUseRepairDialogDescriptionKey(itemType);
				}

				/// <summary>
				/// Confirm stays pressable when cards are lacking, as that click offers to buy them; it
				/// is marked prepared only when the repair can be done.
				/// </summary>
				public void SetCanRepair(ICommandData commanData)
				{
						_confirmButton.IsValid = commanData.IsOk() || commanData.CommandStatus == CommandStatus.NotEnoughItems;
						_confirmButton.IsPrepare = commanData.IsOk();
				}

				public void SetItemCapacity(long capacity)
				{
						_descriptionText.AddParameter("#NUM1#", capacity);
						_descriptionText.Localize();
				}

				#endregion
		}
}
