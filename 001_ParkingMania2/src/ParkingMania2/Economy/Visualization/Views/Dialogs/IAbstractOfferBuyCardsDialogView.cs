/*
 * Offer dialog for buying cards. It adds shop and earn buttons, a card type setter, and a slot for
 * an embedded card view to display.
 */
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Cards;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IAbstractOfferBuyCardsDialogView : IAbstractOfferDialogView
	{
		IViewButton						GoToShopButton { get; }
		IViewButton						EarnButton { get; }

		void							SetCardType(CardType cardType);
		void							SetCardView(IAbstractCardView view);
	}
}
