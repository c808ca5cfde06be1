/*
 * Purchase confirm dialog that also displays a card view supplied by the caller.
 */
using ParkingMania2.Economy.Visualization.Views.Cards;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface ICardPurchaseDialogView : IAbstractConfirmPurchaseDialogView
	{
		void						SetCardView(IAbstractCardView view);
	}
}
