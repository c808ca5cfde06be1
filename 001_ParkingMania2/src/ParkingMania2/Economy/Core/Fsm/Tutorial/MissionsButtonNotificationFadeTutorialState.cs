/*
 * Fade tutorial step that highlights the notification of the garage window's start button. It
 * finds the garage view bound to the current player and asks that button for its target.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Windows;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Points at the badge of the garage's missions button.
    /// </summary>
    public class MissionsButtonNotificationFadeTutorialState : AbstractFadeTutorialDialogState
    {
        public MissionsButtonNotificationFadeTutorialState(TutorialType tutorialType, int messageIndex, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, messageIndex, nestedFsm, canProcessReturn)
        {
        }

        protected override ITooltipTutorialTarget TooltipTutorialTarget
        {
            get
            {
                // GetView does not create a view, so the garage window must already be shown for
                // the player.
                IGarageWindowView view = ViewFactory.GetView<IEntity, IGarageWindowView>(PlayerManager.Instance.Player);
                // When the garage view is missing, the target is null and nothing is highlighted.
                return view != null ? view.StartButton.GetNotificationTooltipTutorialTarget() : null;
            }
        }
    }
}
