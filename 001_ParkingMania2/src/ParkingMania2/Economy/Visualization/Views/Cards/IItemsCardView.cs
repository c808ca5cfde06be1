/*
 * Card view for items that merges the card and item-quantity contracts and adds an item capacity
 * setter.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	public interface IItemsCardView : IAbstractCardView, IItemQuantityView
	{
		void								SetItemCapacity(long itemCapacity);
	}
}
