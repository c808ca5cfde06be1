using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// A step that dims the screen around one element and explains it with the tutorial's text of
    /// the given number.
    /// </summary>
    public abstract class AbstractFadeTutorialDialogState : DialogTutorialState
    {
        private readonly int _messageIndex;

        protected AbstractFadeTutorialDialogState(TutorialType tutorialType, int messageIndex, IFiniteStateMachine nestedFsm, bool canProcessReturn)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
            _messageIndex = messageIndex;
        }

        /// <summary>
        /// The element pointed at; null leaves the page without a highlight.
        /// </summary>
        protected abstract ITooltipTutorialTarget TooltipTutorialTarget { get; }

        protected override ShowDialogControlEvent CreateShowDialogControlEvent()
        {
            FadeTutorialPage page = new FadeTutorialPage
            {
                TextKey = DialogsKeyBuilder.BuildFadeTutorialDialogTextKey(TutorialType, _messageIndex.ToString()),
                TooltipTutorialTarget = TooltipTutorialTarget
            };
            return new ShowFadeTutorialDialogControlEvent(new[] { page });
        }
    }
}
