/*
 * Item bar showing a long quantity, with DoItemAdded for signalling an addition.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IAbstractPlayerItemBarView : IItemContainerBarView, IView
		{
				void SetItemQuantity(long quantity, bool immediate);

				void DoItemAdded();
		}
}
