/*
 * Tutorial dialog step that shows the award suitcase the supplied function picks from the running
 * tutorial; the base dialog state decides how the dialog is shown and closed.
 */
using System;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Opens the tutorial's award suitcase; finished when the suitcase dialog is closed.
    /// </summary>
    public class SuitcaseTutorialState : DialogTutorialState
    {
        private readonly Func<Existing.Tutorial, Suitcase> _suitcaseFunc;

        public SuitcaseTutorialState(TutorialType tutorialType, Func<Existing.Tutorial, Suitcase> suitcaseFunc, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
            _suitcaseFunc = suitcaseFunc;
        }

        protected override ShowDialogControlEvent CreateShowDialogControlEvent()
        {
            // The function runs each time a show event is built, so the suitcase reflects the
            // tutorial's state at that moment.
            return new ShowExplorationSuitcaseDialogControlEvent(_suitcaseFunc(Tutorial));
        }
    }
}
