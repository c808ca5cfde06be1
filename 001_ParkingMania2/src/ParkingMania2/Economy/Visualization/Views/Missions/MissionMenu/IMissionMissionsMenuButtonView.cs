/*
 * Menu button for one mission that is also a tooltip target. It gets a normalized award weight
 * with an extra-award flag, the mission index, and a description source text for localization. It
 * also receives command data for starting, plus lock and finish flags.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu
{
	public interface IMissionMissionsMenuButtonView : IAbstractMissionsMenuButtonView, ITooltipTarget
	{
		void SetNormalizedAwardWeight(float weight, bool containsExtraAward);
		void SetMissionIndex(int index);
		void SetMissionDescription(string sourceTextForLocalization);
		void SetCanStart(ICommandData commandData);
		void SetIsLocked(bool isLocked);
		void SetIsFinished(bool isFinished);
	}
}
