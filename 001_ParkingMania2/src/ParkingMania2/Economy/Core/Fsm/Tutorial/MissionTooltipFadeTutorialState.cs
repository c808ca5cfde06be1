/*
 * Fade tutorial step that highlights the requirements part of the selected mission's tooltip. It
 * looks up the tooltip view keyed by that mission and asks it for the requirements target.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Points at the requirements in the tooltip of the selected mission.
    /// </summary>
    public class MissionTooltipFadeTutorialState : AbstractFadeTutorialDialogState
    {
        public MissionTooltipFadeTutorialState(TutorialType tutorialType, int messageIndex, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, messageIndex, nestedFsm, canProcessReturn)
        {
        }

        protected override ITooltipTutorialTarget TooltipTutorialTarget
        {
            get
            {
                // GetView only looks up and never creates, so the tooltip dialog must already be
                // open for the selected mission.
                IMissionMenuTooltipDialogView view = ViewFactory.GetView<IEntity, IMissionMenuTooltipDialogView>(FsmHelper.FsmInfo.SelectedMissionState.Mission);
                // With no view the target is null.
                return view != null ? view.GetRequirementsTooltipTutorialTarget() : null;
            }
        }
    }
}
