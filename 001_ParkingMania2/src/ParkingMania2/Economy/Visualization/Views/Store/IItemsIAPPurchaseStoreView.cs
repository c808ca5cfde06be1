/*
 * Store entry for in-app item packs that takes the title, description and price as strings.
 */
namespace ParkingMania2.Economy.Visualization.Views.Store
{
	public interface IItemsIAPPurchaseStoreView : IAbstractGamePurchaseStoreView
	{
		void					SetTitle(string title);
		void					SetDescription(string description);
		void					SetPrice(string price);
	}
}
