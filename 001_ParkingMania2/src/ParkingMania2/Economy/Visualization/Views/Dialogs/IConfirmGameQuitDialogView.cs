namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	/// <summary>
	/// Confirms quitting the running mission.
	/// </summary>
	public interface IConfirmGameQuitDialogView : IAbstractConfirmDialogView
	{
	}
}
