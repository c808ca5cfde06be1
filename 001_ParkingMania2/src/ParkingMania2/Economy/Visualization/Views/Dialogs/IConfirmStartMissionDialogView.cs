/*
 * Confirm dialog before starting a mission. Callers give the car id, the mission index, and
 * command data saying whether starting is allowed.
 */
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IConfirmStartMissionDialogView : IAbstractConfirmDialogView
	{
		void						SetCarId(string carId);
		void						SetMissionIndex(int index);
		
		void						SetCanStart(ICommandData commandData);
	}
}
