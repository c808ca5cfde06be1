using ParkingMania2.Geometry.Primitives;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Marker placed on a map by its map element widget: the icon of its type, its world position
	/// and yaw, whether it may be held at the map's edge, and the part of its lifetime left.
	/// </summary>
	public abstract class AbstractMapMarkerView<T> : AbstractView, IAbstractMapMarkerView
		where T : MapElementWidget
	{
		[SerializeField] protected T _mapElementWidget;
		[SerializeField] protected Image _iconImage;
		[SerializeField] protected Image _expireTimeImage;

		private float _expireTime;
		private float _expireTimeLimit;

		public void SetType(string type)
		{
			_iconImage.sprite = GetIcon(type).Sprite;
		}

		public void SetPosition(Vector3g position)
		{
			_mapElementWidget.WorldPosition = position.ToVector3();
		}

		public void SetAngle(float angle)
		{
			_mapElementWidget.WorldAngle = angle;
		}

		public void SetCanBeClamped(bool canBeClamped)
		{
			_mapElementWidget.CanBeClamped = canBeClamped;
		}

		public void SetExpireTime(float time)
		{
			_expireTime = time;
			UpdateExpireTimeImage();
		}

		public void SetExpireTimeLimit(float time)
		{
			_expireTimeLimit = time;
			UpdateExpireTimeImage();
		}

		/// <summary>
		/// The icon of a marker type in the map's atlas.
		/// </summary>
		protected abstract ExtendedSprite GetIcon(string type);

		/// <summary>
		/// The fill is the part of the lifetime left: 30 of 120 seconds gives 0.25. A marker
		/// without a time limit stays full.
		/// </summary>
		private void UpdateExpireTimeImage()
		{
			_expireTimeImage.fillAmount = float.IsPositiveInfinity(_expireTimeLimit) ? 1f : _expireTime / _expireTimeLimit;
		}
	}
}
