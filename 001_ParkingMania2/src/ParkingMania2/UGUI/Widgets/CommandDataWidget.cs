using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Explains a command result: the label shows the text keyed by the prefix and the command's
    /// status, e.g. "&amp;prefix_NotEnoughItems&amp;".
    /// </summary>
    public class CommandDataWidget : BaseWidget
    {
        [SerializeField]
        private string _keyPrefix;
        [SerializeField]
        private LocalizedText _label;

        public void SetCommandData(ICommandData commandData)
        {
            _label.SourceString = HelperKeyBuilder.BuildCommandDataKey(_keyPrefix, commandData);

            if (AnimatorStateSaver != null)
            {
                AnimatorStateSaver.SetBool("IsOk", commandData.IsOk());
            }
        }
    }
}
