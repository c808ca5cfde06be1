namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	/// <summary>
	/// Confirms buying money.
	/// </summary>
	public interface IMoneyPurchaseDialogView : IAbstractConfirmPurchaseDialogView
	{
	}
}
