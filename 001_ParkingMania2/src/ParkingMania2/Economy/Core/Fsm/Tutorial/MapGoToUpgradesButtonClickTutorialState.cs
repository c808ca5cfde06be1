/*
 * Tutorial step that finishes once the base IsDialogHidden check passes for
 * DialogType.ConfirmGoToGarageUpgrades, the map's dialog for going to upgrades.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    /// <summary>
    /// Finished when the go-to-upgrades dialog of the map is answered.
    /// </summary>
    public class MapGoToUpgradesButtonClickTutorialState : TutorialState
    {
        public MapGoToUpgradesButtonClickTutorialState(TutorialType tutorialType, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            // Hiding any other dialog type leaves this step unfinished.
            return IsDialogHidden(controlEvent, DialogType.ConfirmGoToGarageUpgrades);
        }
    }
}
