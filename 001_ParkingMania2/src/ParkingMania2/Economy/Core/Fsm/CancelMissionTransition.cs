using System.Linq;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;

    /// <summary>
    /// Cancels the running mission. Then, as the game decided before, the same or the next mission
    /// is started again, or the game is over.
    /// </summary>
    public class CancelMissionTransition<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        private readonly MissionState _missionState;

        public CancelMissionTransition(MissionState missionState) : base(missionState, missionState)
        {
            _missionState = missionState;
        }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            _missionState.Mission.CanCancel().Execute();
        }

        public override void FinishTypedEvent(T controlEvent)
        {
            GameFsmState gameState = (GameFsmState)FsmHelper.FsmInfo.GameState;
            if (!gameState.CanRestart)
            {
                GameEventSystem.Instance.AddEvent(new GameFinishedControlEvent());
                return;
            }

            IMission mission = gameState.IsNextMission ? GetNextMission(_missionState.Mission) : _missionState.Mission;
            FsmHelper.FsmInfo.SelectedMissionState.Mission = mission;
            GameEventSystem.Instance.AddEvent(new TeleportToMissionControlEvent(PlayerManager.SelectedVehicleSaleInfo, mission));
        }

        /// <summary>
        /// The mission of the same pack that follows this one; outside a pack, the next job.
        /// </summary>
        private static IMission GetNextMission(IMission mission)
        {
            Player player = PlayerManager.Instance.Player;
            IMissionPack missionPack = player.City.GetMissionPacks().FirstOrDefault(pack => pack.Missions.Contains(mission));
            return missionPack != null ? missionPack.Missions.FirstOrDefault(m => m.ParentMission == mission) : player.GetJobMission(false);
        }
    }
}
