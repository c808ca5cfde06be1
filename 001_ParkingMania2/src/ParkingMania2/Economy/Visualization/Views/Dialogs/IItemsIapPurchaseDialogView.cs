/*
 * Purchase confirm dialog for in-app item packs. Title, description and price arrive as strings,
 * alongside a view state for waiting on a transaction.
 */
namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IItemsIapPurchaseDialogView : IAbstractConfirmPurchaseDialogView
	{
		void							SetTitle(string title);
		void							SetDescription(string description);
		void							SetPrice(string price);

		void							SetViewState(IAPPurchaseDialogViewState state);
	}
}
