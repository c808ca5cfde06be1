/*
 * Base missions menu button that is both a view and a notification button, with a selected flag.
 */
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu
{
	public interface IAbstractMissionsMenuButtonView : IView, IViewNotificationButton
	{
		void						SetIsSelected(bool isSelected);
	}
}
