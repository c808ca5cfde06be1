/*
 * Confirm dialog for mission pack completion that takes a required vehicle id.
 */
namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IMissionPackCompleteDialogView : IAbstractConfirmDialogView
	{
		void		SetRequiredVehicleId(string carId);
	}
}
