/*
 * Builds suitcase dialog keys. Text keys append the award type and suitcase type names, joined by
 * underscores, to a fixed path, giving one key per pair such as "title_{award}_{suitcase}". Button
 * keys hand a prefix, sometimes carrying the suitcase kind, to HelperKeyBuilder along with the
 * command data.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.LocalizationSystem
{
    /// <summary>
    /// Keys for suitcase dialogs: titles and descriptions per award and suitcase type, and the
    /// warnings of refused suitcase buttons.
    /// </summary>
    public static class SuitcaseKeyBuilder
    {
        public static string BuildSuitcaseTitleKey(AwardType awardType, SuitcaseType suitcaseType)
        {
            // Every AwardType and SuitcaseType pair that can be shown yields a distinct key, so
            // each combination needs its own localized entry.
            return $"&prefabs.dialogs.suitcaseDialog.title_{awardType}_{suitcaseType}&";
        }

        public static string BuildSuitcaseDescriptionKey(AwardType awardType, SuitcaseType suitcaseType)
        {
            return $"&prefabs.dialogs.suitcaseDialog.description_{awardType}_{suitcaseType}&";
        }

        public static string BuildStoreSuitcaseCloseDescriptionKey(AwardType awardType, SuitcaseType suitcaseType)
        {
            return $"&prefabs.dialogs.storeSuitcaseDialog.close_description_{awardType}_{suitcaseType}&";
        }

        public static string BuildStoreSuitcaseGetAwardDescriptionKey(AwardType awardType, SuitcaseType suitcaseType)
        {
            return $"&prefabs.dialogs.storeSuitcaseDialog.get_award_description_{awardType}_{suitcaseType}&";
        }

        public static string BuildApplyCardButtonKey(SuitcaseKind suitcaseKind, ICommandData commandData)
        {
            // The suitcase kind is folded into the prefix before it reaches HelperKeyBuilder, so
            // each kind needs its own button text.
            return HelperKeyBuilder.BuildCommandDataKey($"prefabs.dialogs.suitcaseDialog.apply_card_button_{suitcaseKind}", commandData);
        }

        public static string BuildCloseButtonKey(SuitcaseKind suitcaseKind, ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey($"prefabs.dialogs.suitcaseDialog.close_button_{suitcaseKind}", commandData);
        }

        public static string BuildSuitcaseWatchAdButtonKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.dialogs.suitcaseDialog.watch_ad_button", commandData);
        }

        public static string BuildStoreSuitcaseGetRewardWatchAdButtonKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.dialogs.storeSuitcaseDialog.get_reward_watch_ad_button", commandData);
        }
    }
}
