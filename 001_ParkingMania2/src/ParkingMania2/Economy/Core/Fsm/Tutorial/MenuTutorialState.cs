/*
 * Shows one numbered message of a tutorial as a step. DialogTutorialState starts the step by
 * asking for the show event built here, keeps that event's dialog type, and finishes the step once
 * that dialog is hidden.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.LocalizationSystem;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// A step that tells the player something: the tutorial's message of the given number.
    /// </summary>
    public class MenuTutorialState : DialogTutorialState
    {
        /// <summary>
        /// Picks which of the tutorial's messages this step shows; it is passed to the key builder
        /// unchanged.
        /// </summary>
        private readonly int _messageIndex;

        public MenuTutorialState(TutorialType tutorialType, int messageIndex, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
            _messageIndex = messageIndex;
        }

        protected override ShowDialogControlEvent CreateShowDialogControlEvent()
        {
            return new ShowMessageTutorialDialogControlEvent(DialogsKeyBuilder.BuildMessageTutorialDialogTextKey(TutorialType, _messageIndex), string.Empty);
        }
    }
}
