namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	/// <summary>
	/// Confirms buying a suitcase.
	/// </summary>
	public interface ISuitcasePurchaseDialogView : IAbstractConfirmPurchaseDialogView
	{
	}
}
