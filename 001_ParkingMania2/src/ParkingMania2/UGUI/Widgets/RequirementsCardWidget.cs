using ParkingMania2.MissionLogic.Campaign.Commands;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Card slot that also shows whether the card can be applied: the command's status text, and
    /// the animator's "CanApply" bool. Null command data means the card has no requirement entry,
    /// and hides the status.
    /// </summary>
    public class RequirementsCardWidget : CardWidget
    {
        [SerializeField]
        private CommandDataWidget _commandDataWidget;

        public void SetCanApply(ICommandData commandData)
        {
            _commandDataWidget.gameObject.SetActive(commandData != null);
            if (commandData != null)
            {
                _commandDataWidget.SetCommandData(commandData);
            }

            if (AnimatorStateSaver != null)
            {
                AnimatorStateSaver.SetBool("CanApply", commandData != null && commandData.IsOk());
            }
        }
    }
}
