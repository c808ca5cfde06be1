/*
 * Base freeride mission view. It is linked to its start parking place view, told its
 * FreerideMissionType and MissionState, and given start, finish and fail availability as
 * ICommandData.
 */
using ParkingMania2.Economy.Missions;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IAbstractFreerideMissionView : IView
		{
				void SetStartPlaceView(IParkingPlaceView view);

				void SetMissionType(FreerideMissionType missionType);

				void SetMissionState(MissionState missionState);

				void SetCanStart(ICommandData commandData);

				void SetCanFinish(ICommandData commandData);

				void SetCanFail(ICommandData commandData);
		}
}
