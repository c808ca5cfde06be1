/*
 * Builds localization keys for garage screens. Plain keys interpolate an id or an enum name into a
 * fixed dotted path wrapped in ampersands; for example, BuildVehicleNameKey("car1") gives
 * "&vehicles.car1.name&". Button keys instead pass a fixed prefix together with the command data
 * to HelperKeyBuilder.BuildCommandDataKey, which combines the two.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.LocalizationSystem
{
    /// <summary>
    /// Keys for garage texts: vehicle and upgrade names, component and parameter labels, and the
    /// warnings of refused garage buttons.
    /// </summary>
    public static class GarageKeyBuilder
    {
        public static string BuildVehicleNameKey(string carId)
        {
            return $"&vehicles.{carId}.name&";
        }

        public static string BuildVehicleUpgradeNameKey(string carId, string upgradeId)
        {
            return $"&vehicles.{carId}.upgrades.{upgradeId}.name&";
        }

        public static string BuildVehicleUpgradeTypeKey(UpgradeType upgradeType)
        {
            // The enum is interpolated by its member name, so renaming an UpgradeType member
            // changes the key and its text is no longer found.
            return $"&prefabs.garage.upgradeType.{upgradeType}&";
        }

        public static string BuildVehicleComponentTypeKey(VehicleComponentType componentType)
        {
            return $"&prefabs.garage.componentType.{componentType}&";
        }

        public static string BuildVehicleParameterNameKey(VehicleParameterType parameterType)
        {
            return $"&prefabs.garage.vehicleParameter.{parameterType}&";
        }

        public static string BuildRepairButtonKey(ICommandData commandData)
        {
            // Prefixes passed to HelperKeyBuilder carry no ampersands, unlike the plain keys
            // above.
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.garage.repair_button", commandData);
        }

        public static string BuildCustomizeButtonKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.garage.customize_button", commandData);
        }

        public static string BuildStartButtonKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.garage.start_button", commandData);
        }

        public static string BuildUpgradeButtonKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.garage.upgrade_button", commandData);
        }

        public static string BuildVehicleUpgradeEnableButtonKey(ICommandData commandData)
        {
            // Same prefix as the enable_button_RandomIsUsed text of DialogsKeyBuilder.
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.garage.vehicleUpgradeView.enable_button", commandData);
        }
    }
}
