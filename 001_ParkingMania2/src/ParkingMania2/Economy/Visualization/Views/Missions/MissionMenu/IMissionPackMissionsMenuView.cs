/*
 * Menu that lists the missions of one pack. Callers set the button views, mark one as selected,
 * bring a given one into view, and reset the scroll. Four buttons (earn, next pack, start,
 * speedup) each have a matching setter that takes command data saying whether the action is
 * allowed. The speedup button also has its own active flag. The remaining time of the mission is
 * given as a float.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu
{
	public interface IMissionPackMissionsMenuView : IView
	{
		IViewButton					EarnButton { get; }
		IViewButton					SelectNextPackButton { get; }
		IViewButton					StartButton { get; }
		IViewButton					SpeedupButton { get; }

		void						SetMissionsMenuButtonViews(IEnumerable<IAbstractMissionsMenuButtonView> views);
		void						SetSelectedMissionsMenuButtonView(IAbstractMissionsMenuButtonView view);
		void						SetMissionRemainTime(float missionRemainTime);
		void						SetCanEarn(ICommandData commandData);
		void						SetCanSelectNextPack(ICommandData commandData);
		void						SetCanSpeedupSelectedMission(ICommandData commandData);
		void						SetCanStartSelectedMission(ICommandData commandData);
		void						SetSpeedupButtonActive(bool active);
		void						ShowMissionsMenuButtonView(IAbstractMissionsMenuButtonView view);
		void						ResetMissionPackMenuScroll();
	}
}
