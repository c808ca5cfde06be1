/*
 * Numbers each dialog type with an explicit hex int, from Unknown at 0x0000 up to
 * ConfirmStartMission at 0x0036; the values in the gaps have no member.
 */
namespace ParkingMania2.Economy.MVPFramework.View {

    public enum DialogType : int {
        Unknown = 0x0000,
        Warning = 0x0001,
        DailyAward = 0x0002,

        ConfirmPurchase = 0x0003,

        VehicleBroken = 0x0004,

        /// <summary>
        /// Set to 6, which skips 0x0005.
        /// </summary>
        SpeedUpRepair = 0x0006,

        Suitcase = 0x0007,

        /// <summary>
        /// 0x000a is 10, so 8 and 9 have no member.
        /// </summary>
        ConfirmGameQuit = 0x000a,

        /// <summary>
        /// 0x000c is 12, so 11 has no member.
        /// </summary>
        UseRepair = 0x000c,

        /// <summary>
        /// 0x000f is 15, so 13 and 14 have no member.
        /// </summary>
        OfferBuyCrystals = 0x000f,
        OfferBuyMoney = 0x0010,
        OfferBuyCards = 0x0011,

        ConfirmResetProgress = 0x0012,
        ConfirmResetTutorial = 0x0013,

        /// <summary>
        /// 0x0015 is 21, so 20 has no member.
        /// </summary>
        MessageTutorial = 0x0015,

        /// <summary>
        /// 0x0019 is 25, so 22 to 24 have no member.
        /// </summary>
        SelectTutorial = 0x0019,

        CloudTutorial = 0x001a,

        CompareSave = 0x001b,

        ConfirmApplySave = 0x001c,

        ConfirmCategoryUpgrade = 0x001d,

        RateGame = 0x001e,

        ConfirmDisableRateGame = 0x001f,

        MissionComplete = 0x0020,

        MissionMenuTooltip = 0x0021,
        VehicleComponentMenuTooltip = 0x0022,

        /// <summary>
        /// 0x0024 is 36, so 35 has no member.
        /// </summary>
        ConvertCrystals = 0x0024,

        InGamePause = 0x0025,

        VehicleBrokenIAPPurchase = 0x0026,

        /// <summary>
        /// 0x0028 is 40, so 39 has no member.
        /// </summary>
        ConfirmMissionRestart = 0x0028,

        ConfirmApplyAward = 0x0029,

        ConfirmWatchAd = 0x002a,

        SpeedupMission = 0x002b,

        FadeTutorial = 0x002c,

        ConfirmMissionNext = 0x002d,

        PlayerLevelUp = 0x002e,

        GameFinish = 0x002f,

        SkipTutorial = 0x0030,

        ConfirmApplicationQuit = 0x0031,

        ConfirmGameRestart = 0x0032,

        ConfirmGoToGarageUpgrades = 0x0033,

        ConfirmVehiclePurchase = 0x0034,

        MissionPackComplete = 0x0035,

        ConfirmStartMission = 0x0036

    }
}
