namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	/// <summary>
	/// Confirms restarting the running mission.
	/// </summary>
	public interface IConfirmGameRestartDialogView : IAbstractConfirmDialogView
	{
	}
}
