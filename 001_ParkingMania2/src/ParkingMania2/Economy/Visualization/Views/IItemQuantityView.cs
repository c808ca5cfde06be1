/*
 * Item view that additionally shows a long quantity.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IItemQuantityView : IItemView, IView
		{
				void SetQuantity(long quantity);
		}
}
