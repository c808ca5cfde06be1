/*
 * Store entry for a suitcase purchase that adds its card count.
 */
namespace ParkingMania2.Economy.Visualization.Views.Store
{
	public interface ISuitcasePurchaseStoreView : IAbstractGamePurchaseStoreView
	{
		void			SetCardsCount(int cardCount);
	}
}
