/*
 * Transition that accepts any event of type T and starts the mission chosen on the map. It reads
 * that mission from the shared selected-mission state, hands it to the target mission state with
 * restart turned off, and then runs its start.
 */
using ParkingMania2.Economy.Missions;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Starts the mission selected on the map as the game begins.
    /// </summary>
    public class StartSelectedMissionTransition<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        /// <summary>
        /// Kept with its MissionState type so that Mission and CanRestart can be set on it.
        /// </summary>
        private readonly MissionState _missionState;

        public StartSelectedMissionTransition(IState initialState, MissionState targetState) : base(initialState, targetState)
        {
            _missionState = targetState;
        }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            // A mission must already be selected; with none, the null is stored and the call below
            // throws NullReferenceException.
            IMission mission = FsmHelper.FsmInfo.SelectedMissionState.Mission;
            _missionState.Mission = mission;
            // Both fields are set before the start runs, so the target state already holds the
            // mission when Execute is called.
            _missionState.CanRestart = false;
            mission.CanStart().Execute();
        }
    }
}
