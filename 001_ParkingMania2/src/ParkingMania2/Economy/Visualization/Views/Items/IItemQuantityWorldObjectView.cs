/*
 * View for an item quantity placed in the world. It shows the item type and quantity, takes a
 * position and angle, and reports Attached, Detached and PositionChanged events. Separate setters
 * control the attached flag, the kinematic flag, and whether the attach button is active.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Visualization.Views.Items
{
	public interface IItemQuantityWorldObjectView : IView
	{
		event Action												Detached;
		event Action												Attached;
		event Action<Vector3g, float>								PositionChanged;

		void														SetIsKinematic(bool isKinematic);
		void														SetIsAttached(bool isAttached);
		void														SetAttachButtonActive(bool canBeAttached);
		void														SetPosition(Vector3g position, float angle);
		void														SetItemType(ItemType itemType);
		void														SetQuantity(long quantity);
	}
}
