using ParkingMania2.Economy.Missions;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// A mission is running in the game. It stays here after the mission ends, until the mission
    /// is finished with; CanRestart tells whether the mission may be started again.
    /// </summary>
    public class MissionState : State
    {
        public MissionState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null) : base(canProcessReturn, nestedFsm)
        {
        }

        public IMission Mission { get; set; }

        public bool CanRestart { get; set; }
    }
}
