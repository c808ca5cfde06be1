/*
 * Store purchase entry that also displays a card view supplied by the caller.
 */
using ParkingMania2.Economy.Visualization.Views.Cards;

namespace ParkingMania2.Economy.Visualization.Views.Store
{
	public interface ICardPurchaseStoreView : IAbstractGamePurchaseStoreView
	{
		void						SetCardView(IAbstractCardView view);
	}
}
