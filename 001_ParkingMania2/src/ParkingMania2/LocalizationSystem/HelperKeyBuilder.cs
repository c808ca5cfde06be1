using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.LocalizationSystem
{
    /// <summary>
    /// Shared by the key builders for texts that depend on a command result.
    /// </summary>
    public static class HelperKeyBuilder
    {
        /// <summary>
        /// Appends the status name to the prefix and wraps the key in '&amp;', e.g.
        /// "&amp;prefabs.garage.repair_button_NotEnoughItems&amp;".
        /// </summary>
        public static string BuildCommandDataKey(string prefix, ICommandData commandData)
        {
            return $"&{prefix}_{commandData.CommandStatus}&";
        }
    }
}
