using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// A step of a tutorial. All steps nest the screen machine, so moving between them leaves the
    /// screens as they are. A step is finished by the event the player's action raises, seen
    /// through InTutorialControlEvent; what it shows it sends down to the screen machine.
    /// </summary>
    public abstract class TutorialState : State
    {
        private readonly TutorialType _tutorialType;

        protected TutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm, bool canProcessReturn)
            : base(canProcessReturn, nestedFsm)
        {
            _tutorialType = tutorialType;
        }

        public TutorialType TutorialType
        {
            get { return _tutorialType; }
        }

        /// <summary>
        /// Read from the current player on every access.
        /// </summary>
        public Existing.Tutorial Tutorial
        {
            get { return PlayerManager.Instance.Player.Tutorials[_tutorialType]; }
        }

        public virtual bool CanStartTutorialState(IControlEvent controlEvent)
        {
            return true;
        }

        public abstract bool CanFinishTutorialState(IControlEvent controlEvent);

        public virtual void StartTutorialState(IControlEvent controlEvent)
        {
        }

        public virtual void FinishTutorialState(IControlEvent controlEvent)
        {
        }

        public void PushEventToNestedFsm(IControlEvent controlEvent)
        {
            NestedFsm.ProcessEvent(controlEvent);
        }

        protected static bool IsDialogHidden(IControlEvent controlEvent, DialogType dialogType)
        {
            AbstractShowHideDialogControlEvent hideEvent = controlEvent as AbstractShowHideDialogControlEvent;
            return hideEvent != null && !hideEvent.Show && hideEvent.DialogType == dialogType;
        }
    }
}
