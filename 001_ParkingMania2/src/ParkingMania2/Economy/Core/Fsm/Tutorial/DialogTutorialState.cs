using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// A step that shows a tutorial dialog. It is finished when the player closes the dialog, and
    /// a step left otherwise closes it.
    /// </summary>
    public abstract class DialogTutorialState : TutorialState
    {
        private DialogType _dialogType;

        protected DialogTutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm, bool canProcessReturn)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
        }

        protected abstract ShowDialogControlEvent CreateShowDialogControlEvent();

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            return IsDialogHidden(controlEvent, _dialogType);
        }

        public override void StartTutorialState(IControlEvent controlEvent)
        {
            ShowDialogControlEvent showEvent = CreateShowDialogControlEvent();
            _dialogType = showEvent.DialogType;
            PushEventToNestedFsm(showEvent);
        }

        public override void FinishTutorialState(IControlEvent controlEvent)
        {
            PushEventToNestedFsm(new CloseDialogControlEvent(_dialogType));
        }
    }
}
