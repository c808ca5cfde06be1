using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// A step the tutorial passes as soon as an event of type T goes by, such as the end of a fade
    /// between two windows.
    /// </summary>
    public class PushEventTutorialState<T> : TutorialState where T : IControlEvent
    {
        public PushEventTutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            return controlEvent is T;
        }
    }
}
