using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.LocalizationSystem
{
    /// <summary>
    /// Keys for world map texts.
    /// </summary>
    public static class MapKeyBuilder
    {
        /// <summary>
        /// Warning of a refused mission pack purchase; the text may name the required vehicle
        /// through #TEXT1#.
        /// </summary>
        public static string BuildGamePurchaseButtonKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.map.missionPackMarker.purchase_button", commandData);
        }
    }
}
