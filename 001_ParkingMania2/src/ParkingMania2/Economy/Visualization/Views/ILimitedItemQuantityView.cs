/*
 * Quantity view with an upper bound set through SetMaxQuantity and a full flag set separately from
 * it.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface ILimitedItemQuantityView : IItemQuantityView, IItemView, IView
		{
				void SetMaxQuantity(long capacity);

				void SetIsFull(bool isFull);
		}
}
