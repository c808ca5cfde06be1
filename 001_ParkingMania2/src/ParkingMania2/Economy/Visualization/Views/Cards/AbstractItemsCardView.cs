using System;
using ParkingMania2.Economy.Items;
using ParkingMania2.UGUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Card of an item quantity: the item's card icon, the quantity, the capacity of one item and
	/// of the whole quantity. Selecting the card is also a click on the item (Clicked).
	/// </summary>
	public abstract class AbstractItemsCardView : AbstractCardView, IItemsCardView
	{
		#region Fields

		[SerializeField]
		protected Image _iconImage;

		[SerializeField]
		protected TextMeshProUGUI _quantityLabel;

		[SerializeField]
		protected TextMeshProUGUI _capacityLabel;

		[SerializeField]
		protected TextMeshProUGUI _itemCapacityLabel;

		#endregion

		public event Action Clicked;

		public override void Select()
		{
			base.Select();

			var handler = Clicked;
			if (handler != null)
			{
				handler();
			}
		}

		#region IItemsCardView

		public void SetItemType(ItemType itemType)
		{
			_iconImage.sprite = UGUIRoot.Instance.SpriteManager.GetCardIconByItemType(itemType).Sprite;
		}

		public void SetCapacity(ulong capacity)
		{
			_capacityLabel.text = capacity.ToString();
		}

		public void SetQuantity(long quantity)
		{
			_quantityLabel.text = quantity.ToString();
		}

		public void SetItemCapacity(long itemCapacity)
		{
			_itemCapacityLabel.text = itemCapacity.ToString();
		}

		#endregion
	}
}
