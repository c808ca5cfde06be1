namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	/// <summary>
	/// Values for IItemsIapPurchaseDialogView.SetViewState: None, or WaitTransaction for a
	/// transaction in progress.
	/// </summary>
	public enum IAPPurchaseDialogViewState
	{
		None,
		WaitTransaction
	}
}
