using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.MapMarkers;
using ParkingMania2.UGUI;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Minimap marker of an item lying in the world, with the item's icon.
	/// </summary>
	public class ItemQuantityMiniMapMarkerView : AbstractMiniMapMarkerView, IItemQuantityMiniMapMarkerView
	{
		[SerializeField] private Image _itemIconImage;

		protected override IEntityPresenter CreatePresenter()
		{
			return new ItemQuantityMiniMapMarkerPresenter(this);
		}

		public void SetItemType(ItemType itemType)
		{
			_itemIconImage.sprite = UGUIRoot.Instance.SpriteManager.GetItemIconSprite(itemType).Sprite;
		}
	}
}
