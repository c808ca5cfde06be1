using System;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when a mission of the tutorial's pack is chosen. The target is read from
    /// the tutorial when needed.
    /// </summary>
    public class SelectMissionPackTutorialState : TutorialState
    {
        private readonly Func<Existing.Tutorial, IMissionPack> _targetFunc;

        public SelectMissionPackTutorialState(TutorialType tutorialType, Func<Existing.Tutorial, IMissionPack> targetFunc, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
            _targetFunc = targetFunc;
        }

        private IMissionPack Target
        {
            get { return _targetFunc(Tutorial); }
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            return controlEvent is MissionSelectedControlEvent && PlayerManager.Instance.Player.City.GetSelectedMissionPack() == Target;
        }
    }
}
