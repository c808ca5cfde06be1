using System;
using ParkingMania2.Economy.Missions;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The map with the mission chosen on it. Changing the mission marks it selected, unmarks the
    /// previous one and raises MissionChanged (new mission first).
    /// </summary>
    public class SelectedMissionState : State
    {
        private IMission _mission;

        public event Action<IMission, IMission> MissionChanged;

        public SelectedMissionState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null) : base(canProcessReturn, nestedFsm)
        {
        }

        public IMission Mission
        {
            get { return _mission; }
            set
            {
                if (_mission == value)
                    return;

                IMission oldMission = _mission;
                _mission = value;
                if (oldMission != null)
                    oldMission.IsSelected = false;
                if (_mission != null)
                    _mission.IsSelected = true;
                if (MissionChanged != null)
                    MissionChanged(_mission, oldMission);
            }
        }
    }
}
