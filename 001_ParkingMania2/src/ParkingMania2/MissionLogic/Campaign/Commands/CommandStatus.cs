/*
 * Result codes for command checks and execution, exposed by ICommandData.CommandStatus. Every
 * member has an explicit value, so adding a member does not renumber the others; the next free
 * value is 39.
 */
namespace ParkingMania2.MissionLogic.Campaign.Commands
{
    /// <summary>
    /// Статус команды
    /// </summary>
    public enum CommandStatus
    {
        /// <summary>
        /// Default value of the enum.
        /// </summary>
        None = 0,

        /// <summary>
        /// The two success codes; the codes after them name why a command cannot run or did not
        /// succeed.
        /// </summary>
        Ok = 1,
        RequiredOk = 2,

        VehicleNotPurchased = 3,

        VehicleUpgradeNotPurchased = 4,

        VehicleNotSupported = 5,

        VehicleIsBroken = 6,

        VehicleIsLocked = 7,

        VehicleIsAlreadyPurchased = 8,

        VehicleIsAlreadyRepair = 9,

        VehicleIsAlreadyRefuel = 10,

        VehicleUpgradeIsLocked = 11,

        VehicleUpgradeIsAlreadyPurchased = 12,

        VehicleUpgradeIsAlreadyEnabled = 13,

        VehicleUpgradeCategoryIsLocked = 14,

        VehicleSleep = 15,

        VehicleComponentNotSelected = 16,

        OutOfTimeLimit = 17,

        MissionCanceled = 18,

        IncorrectMissionState = 19,

        IncorrectVehicle = 20,

        NotEnoughSpace = 21,

        NotEnoughItems = 22,

        NotEnoughLevel = 23,

        AnotherMissionStarted = 24,

        /// <summary>
        /// Generic failures, kept apart from the specific reasons above.
        /// </summary>
        Error = 25,

        UnknownError = 26,

        ConditionIsFalse = 27,

        MissionExpired = 28,

        MaxLevelReached = 29,

        MaxCardApplied = 30,

        CardAlreadyApplied = 31,

        NeedOpenAllCards = 32,

        NotAvailableForSeconds = 33,

        MissionPackIsLocked = 34,

        MissionPackAlreadySelected = 35,

        MissionPackExpired = 36,

        NeedChooseOne = 37,

        NotEnoughRepairCards = 38
    }
}
