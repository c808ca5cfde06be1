/*
 * Menu button for earning missions. It takes a view state, a lock flag, and the next vehicle's id.
 * The next vehicle's health points and luxury bonus each come with an immediate flag, and command
 * data says whether that vehicle can be bought.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu
{
	public interface IEarnMissionsMenuButtonView : IAbstractMissionsMenuButtonView
	{
		void SetViewState(EarnMissionsMenuButtonViewState state);
		void SetIsLokced(bool isLocked);
		void SetNextVehicleId(string carId);
		void SetNextVehicleHealthPoints(long healthPoints, bool immediate);
		void SetNextVehicleBonusForLuxury(long bonusForLuxury, bool immediate);
		void SetCanBuyNextVehicleCommandData(ICommandData commandData);
	}
}
