/*
 * Limited item view that also shows a production rate per hour and a time to produce.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IProductionItemView : ILimitedItemQuantityView, IItemQuantityView, IItemView, IView
		{
				void SetProductionPerHour(float productionPerHour);

				void SetProductionTimeToProduce(float productionTimeToProduce);
		}
}
