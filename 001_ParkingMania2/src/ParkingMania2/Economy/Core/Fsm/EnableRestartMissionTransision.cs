/*
 * Self-loop transition on a mission state. It accepts every event of type T and, when processing
 * one, marks the mission as restartable. Nothing here clears the flag again.
 */
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The running mission may be started again from now on.
    /// </summary>
    public class EnableRestartMissionTransision<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        private readonly MissionState _missionState;

        public EnableRestartMissionTransision(MissionState missionState) : base(missionState, missionState)
        {
            _missionState = missionState;
        }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            _missionState.CanRestart = true;
        }
    }
}
