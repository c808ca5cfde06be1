using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// The message that announces the tutorial's award suitcase.
    /// </summary>
    public class BeforeAwardMenuTutorialState : MenuTutorialState
    {
        public BeforeAwardMenuTutorialState(TutorialType tutorialType, int messageIndex, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, messageIndex, nestedFsm, canProcessReturn)
        {
        }
    }
}
