namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	/// <summary>
	/// Trigger value for IConfirmCategoryUpgradeDialogView.SetTrigger; Upgrade is the only member.
	/// </summary>
	public enum ConfirmCategoryUpgradeDialogViewTrigger
	{
		Upgrade
	}
}
