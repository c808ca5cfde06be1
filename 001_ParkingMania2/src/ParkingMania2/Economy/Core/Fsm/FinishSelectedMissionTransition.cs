using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Done with the mission: the game is left without one.
    /// </summary>
    public class FinishSelectedMissionTransition<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        private readonly MissionState _missionState;

        public FinishSelectedMissionTransition(MissionState initialState, IState targetState) : base(initialState, targetState)
        {
            _missionState = initialState;
        }

        /// <summary>
        /// Leaves the mission, if one is running in the game, before the game is left.
        /// </summary>
        public static void FinishMission()
        {
            FsmHelper.FsmInfo.InGameState.NestedFsm.ProcessEvent(new MissionFinishedControlEvent());
        }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            _missionState.Mission = null;
        }
    }
}
